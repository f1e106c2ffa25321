/*
 * Names the keys of resource texts used with IResourceServices.
 */
namespace CymeVik.Business.Services.Impl {

	public enum ResourceKey {
		FirstError,
		Subject_QuickSearch_ReferenceIdRequired,
		Subject_QuickSearch_ProjectSpecificIdRequired,
		Subject_QuickSearch_SubjectNotFound
	}
}
