/*
 * Normalizes one help-map row into a lowercase id and URL, a display name, an image resolution and
 * an image URL obtained from the current resource provider.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Help
{
    public class HelpFileMapEntry
    {
        public string HelpId { get; private set; }
        public string ImageUrl { get; private set; }
        public string Name { get; private set; }
        public string Url { get; private set; }
        public string Title { get; private set; }
        private string ImageName { get; set; }
        public ImageResolution Resolution { get; private set; }

        public HelpFileMapEntry(string helpId, string url, string title, string imageName, string resolution)
        {
            // Name is taken from the raw, untrimmed inputs: the title when present, otherwise the
            // URL with "+" turned into spaces and then cut by GetStringAfterLastToken on "/". All
            // five arguments must be non-null, because each is trimmed below.
            if (string.IsNullOrEmpty(title)) 
            {
                Name = url.Replace("+", " ");
                Name = StringUtils.GetStringAfterLastToken(Name, "/");
            } 
            else
            {
                Name = title;
            }
            
            helpId = helpId.Trim().ToLower();
            // For example, " Adding Subjects" becomes "adding+subjects"; the base URL that the map
            // prepends is lowercased as well.
            url = url.Trim().ToLower().Replace(" ", "+");
            title = title.Trim();
            imageName = imageName.Trim();
            resolution = resolution.Trim();

            HelpId = helpId;
            Url = url;
            Title = title;
            ImageName = imageName;
            Resolution = ImageResolution.R48;

            // Prefixes "R", so "32" becomes "R32" and parses to that member if ImageResolution
            // defines it; Enum.Parse is case-sensitive here.
            if (!string.IsNullOrEmpty(resolution))
            {
                try
                {
                    Resolution = (ImageResolution) System.Enum.Parse(typeof (ImageResolution), "R" + resolution);
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch
                // ReSharper restore EmptyGeneralCatchClause
                {
                    // Just use default resolution of 48 
                }
            }

            // Without an image name, the fixed name "Help" is requested; under
            // DefaultResourceProvider the result is just the name passed in.
            if (!string.IsNullOrEmpty(ImageName))
            {
                ImageUrl = ResourceContext.ResourceProvider.GetImage(ResourceType.Images, ImageName, Resolution);
            }
            else
            {
                ImageUrl = ResourceContext.ResourceProvider.GetImage(ResourceType.Images, "Help", Resolution);
            }
        }
    }
}
