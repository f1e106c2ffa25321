/*
 * Startup wiring for the MVC application. Initialize first runs the property-mapping setup, then
 * installs a new WebAppServiceLocator as ServiceLocator.Instance, and finally initializes
 * SystemUtils with the Resources.Pages type.
 */
using CymeVik.Common.Core;
using CymeVik.Web.UI.Utils;
using System.Web;

namespace CymeVik.Web.App._mvc.Core
{
	public static partial class ApplicationInitializer
	{
		//-------------------------------------------------------------------------------------------
		//
		// Public methods...
		//
		//-------------------------------------------------------------------------------------------
		#region Public Methods

		public static void Initialize()
		{
			SetupMappingConfiguration();

			CymeVik.Business.Services.Locator.ServiceLocator.Instance = new WebAppServiceLocator();
			SystemUtils.Initialize(typeof(Resources.Pages));
		}

		#endregion

		//-------------------------------------------------------------------------------------------
		//
		// Private methods...
		//
		//-------------------------------------------------------------------------------------------
		#region Private Methods

		private static void MapBoth<T1, T2>()
		{
			// Registers the map in both directions, so PropertyMapper can copy a T1 into a T2 and
			// a T2 back into a T1.
			PropertyMapper.CreateMap<T1, T2>();
			PropertyMapper.CreateMap<T2, T1>();
		}

		#endregion
	}
}
