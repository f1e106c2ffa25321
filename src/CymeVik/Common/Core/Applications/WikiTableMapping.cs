/*
 * Finds which column of a wiki table holds each field by reading the header cells under the first
 * node in the list and recording each field's zero-based column index.
 */
using System.Xml;

namespace CymeVik.Common.Core.Applications {
    public class WikiTableMapping {
        /// <summary>
        /// -1 marks a field that no header names, so it stays distinct from column 0.
        /// </summary>
        public WikiTableMapping() {
            this.ResolutionCellNumber = -1;
            this.ImageNameCellNumber = -1;
            this.TitleCellNumber = -1;
            this.UrlCellNumber = -1;
            this.HelpIdCellNumber = -1;
        }

        public WikiTableMapping(XmlNodeList wikiMappingDocumentNodes) : this() {
            var childNodes = wikiMappingDocumentNodes[0].ChildNodes;
            for (int index = 0; index < childNodes.Count; index++) {
                // Matching is by lowercase substring, so "HelpId (wiki)" matches but "Help ID"
                // does not; if several headers match one field, the last wins, e.g. headers
                // "Title","SubTitle" give TitleCellNumber 1.
                var headerText = childNodes[index].InnerText.Trim().ToLower();
                // These checks are independent, so a header containing two keys sets both fields.
                if (headerText.Contains("helpid")) {
                    this.HelpIdCellNumber = index;
                }

                if (headerText.Contains("url")) {
                    this.UrlCellNumber = index;
                }

                if (headerText.Contains("title")) {
                    this.TitleCellNumber = index;
                }

                if (headerText.Contains("imagename")) {
                    this.ImageNameCellNumber = index;
                }

                if (headerText.Contains("resolution")) {
                    this.ResolutionCellNumber = index;
                }
            }
        }

        public int HelpIdCellNumber {
            get;
            private set;
        }

        public int UrlCellNumber {
            get;
            private set;
        }

        public int TitleCellNumber {
            get;
            private set;
        }

        public int ImageNameCellNumber {
            get;
            private set;
        }

        public int ResolutionCellNumber {
            get;
            private set;
        }
    }
}
