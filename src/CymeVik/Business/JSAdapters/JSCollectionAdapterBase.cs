namespace CymeVik.Business.JSAdapters
{
	/// <summary>
	/// All old versions of adapters inherited from this.  Allows them to be cast on the client side.
	/// </summary>
	public abstract class JSCollectionAdapterBase : JSArrayList
	{
		/// <summary>
		/// This is called from the client side to apply all changes to the retained collection
		/// in the C# code.
		/// </summary>
		public abstract void apply();
	}
}
