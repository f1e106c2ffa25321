/*
 * Fallback root page that App shows when its Page start parameter names no type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CymeVik.Silverlight.Client
{
	public partial class DefaultPage
	{
		public DefaultPage()
		{
			InitializeComponent();
		}
	}
}
