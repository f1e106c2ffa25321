using System.IO;

namespace CymeVik.Web.UI.BinaryResources {
    /// <summary>
    /// Part of the IBinaryResource framework. A binary resource is an object that
    /// appears in the http contents as if it were a file, but in truth it is an
    /// application object that is created at the moment a request is requested
    /// specific file.
    /// 
    /// IBinaryResource implementations are instatiated by classes that implement
    /// the IBinaryResourceFactory interface, which are themselves registered in a
    /// catalog in the static class BinaryResourceFactoryCatalog.
    /// 
    /// When the CymeVik master page is initialized, it calls code in BinaryResourceContext
    /// that takes he data available - most importantly the physical path requested- and
    /// checks in the catalog for an IBinaryResourceFacotry that is able to instatiate an
    /// IBinaryResource definition with that data. If an IBinaryResourceFactory object is
    /// found that means there is an IBinaryResource that is able to represent resource in question.
    /// 
    /// When this happens, the master page will spit out the IBinaryResource.Stream to the
    /// http response, and exit, not allowing the page request to proceed any further. This 
    /// mechanism allows the http response managment prcesses and configurations to proces
    /// the application request as if it were a file that needed to be processed - going through
    /// all of the normal http response managment modules.
    /// </summary>
    public interface IBinaryResource {
        /// <summary>
        /// The file name that the browser should use when it receives the response
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// A value indicating whether to force the file download prompt
        /// </summary>
        bool ForceAttachment { get; }

        /// <summary>
        /// The stream where the file exists
        /// </summary>
        Stream Stream { get; }

        /// <summary>
        /// Releases anything in memory that has been allocated. This method
        /// is guaranteed to be called after the File and the Stream method 
        /// are performed.
        /// </summary>
        void Close();

    }
}
