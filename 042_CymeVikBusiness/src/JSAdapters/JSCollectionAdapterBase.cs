/*
 * Gives JS-style array lists an abstract apply step for committing changes.
 */
using CymeVik.Common.Core.Utils;
using System.Dynamic;

namespace CymeVik.Business.JSAdapters
{
	public abstract class JSCollectionAdapterBase : JSArrayList
	{
		public abstract void apply();
	}
}
