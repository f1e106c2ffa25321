using System;
using System.Collections.Generic;

using CymeVik.Common.Core.Applications;
using CymeVik.Core.Caches;

namespace CymeVik.Web.UI.Core {
	/// <summary>
	/// Available resolutions that the system can display.
	/// </summary>
	public sealed class PageResolution {
		/// <summary>
		/// Id values 1 to 3 must match FromId and the database rows. The three length limits are
		/// the same for every resolution; only the image width differs.
		/// </summary>
		public static PageResolution Large = new PageResolution(3, 40, 60, 120, ImageResolution.R32);
		public static PageResolution Medium = new PageResolution(2, 40, 60, 120, ImageResolution.R24);
		public static PageResolution Small = new PageResolution(1, 40, 60, 120, ImageResolution.R16);

		private readonly ImageResolution _defaultImageResolution;
		private readonly Int32 _id;
		private readonly Int32 _shortStringDescriptionLongMaxLength;
		private readonly Int32 _shortStringDescriptionShortMaxLength;
	    private readonly Int32 _shortStringNameMaxLength;


		/// <summary>
		/// Gets the default image resolution.
		/// </summary>
		/// <value>The default image resolution.</value>
		public ImageResolution DefaultImageResolution {
			get {
				return _defaultImageResolution;
			}
		}


		/// <summary>
		/// Ties back to the database table for prepopulated information
		/// </summary>
		public int Id {
			get {
				return _id;
			}
		}

		/// <summary>
		/// Gets the maximum long string description short string length.
		/// </summary>
		/// <value>The maximum long string description short string length.</value>
		public Int32 ShortStringDescriptionLongMaxLength {
			get {
				return _shortStringDescriptionLongMaxLength;
			}
		}


		/// <summary>
		/// Gets the maximum short string description short string length.
		/// </summary>
		/// <value>The maximum short string description short string length.</value>
		public Int32 ShortStringDescriptionShortMaxLength {
			get {
				return _shortStringDescriptionShortMaxLength;
			}
		}


		/// <summary>
		/// Gets the maximum short string name short string length.
		/// </summary>
		/// <value>The maximum short string name short string length.</value>
		public Int32 ShortStringNameMaxLength {
			get {
				return _shortStringNameMaxLength;
			}
		}

		/// <summary>
		/// The argument order differs from field order: name, then short description, then long
		/// description limits. Example: 40, 60, 120.
		/// </summary>
		public PageResolution (int id, int shortStringNameMaxLength, int shortStringDescriptionShortMaxLength, int shortStringDescriptionLongMaxLength, ImageResolution defaultImageResolution) {
			_id = id;
			_defaultImageResolution = defaultImageResolution;
			_shortStringDescriptionLongMaxLength = shortStringDescriptionLongMaxLength;
			_shortStringDescriptionShortMaxLength = shortStringDescriptionShortMaxLength;
			_shortStringNameMaxLength = shortStringNameMaxLength;
		}

		/// <summary>
		/// Creates a new page resolution instance based on the resolution id
		/// </summary>
		/// <param name="id">ID of the resolution instance.</param>
		/// <returns></returns>
		public static PageResolution FromId(Int32 id)
		{
		    // Any id other than 1, 2 or 3 throws.
		    switch (id)
		    {
                case 1: return PageResolution.Small;
                case 2: return PageResolution.Medium;
                case 3: return PageResolution.Large;
		        default:
		            throw new Exception("Invalid PageResolution ID: " + id);
		    }
		}

		/// <summary>
		/// Retrieves a collection of all instances
		/// </summary>
		/// <returns></returns>
		public static IList<PageResolution> GetList()
		{
			// A new list is built on every call, ordered from smallest to largest, so callers may
			// change it without affecting others.
			IList<PageResolution> resolutions = new List<PageResolution>();
			resolutions.Add(PageResolution.Small);
			resolutions.Add(PageResolution.Medium);
			resolutions.Add(PageResolution.Large);

			return resolutions;
		}
	}
}
