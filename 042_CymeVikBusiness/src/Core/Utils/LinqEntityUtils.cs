/*
 * Round-trips a data-contract object through an XML string with DataContractSerializer;
 * Deserialize must be given the same T that Serialize was given.
 */
using System.IO;
using System.Xml;
using System.Runtime.Serialization;


namespace CymeVik.Business.Core.Utils
{
	public static class LinqEntityUtils
	{
		public static string Serialize<T>(T linqEntity)
		{
			var dcs = new DataContractSerializer(typeof (T));
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			dcs.WriteObject(xtw, linqEntity);
			sw.Flush();
			return sw.ToString();
		}

		public static T Deserialize<T>(string xml)
		{
			var dcs = new DataContractSerializer(typeof (T));
			StringReader sw = new StringReader(xml);
			XmlTextReader xtw = new XmlTextReader(sw);
			// A DOCTYPE makes ReadObject throw instead of being processed, and the null resolver
			// stops any external reference from being fetched.
			xtw.DtdProcessing = DtdProcessing.Prohibit;
			xtw.XmlResolver = null;
			T linqEntity = (T) dcs.ReadObject(xtw);
			return linqEntity;
		}


	}
}
