/*
 * Maps one chart's display settings to a LINQ to SQL row whose primary key is ChartDefinitionId,
 * with three one-to-one children: a frame, a title font and a legend. Back colours are stored as
 * ARGB ints and exposed as Color. OnCreated runs from the constructor and replaces the empty child
 * references with new children and default sizes and colours. When ChartDefinitionId changes, the
 * setter calls OnChartDefinitionIdChanged, which copies the key into every child.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Drawing;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Workspaces
{
	#region ChartDisplayProperties
	/// <summary>
	/// Used by ChartDefinition
	/// </summary>
	[Table(Name = "dbo.ChartDisplayProperties")]
	public partial class ChartDisplayProperties : PersistenceBase
	{
		#region Properties

		#region BackColorFrom
		/// <summary>
		/// The stored int converts back with Color.FromArgb, so a named colour comes back unnamed:
		/// after setting Color.WhiteSmoke, the value read back does not equal Color.WhiteSmoke.
		/// </summary>
		public Color BackColorFrom
		{
			get { return Color.FromArgb(BackColorFromArgb); }
			set { BackColorFromArgb = value.ToArgb(); }
		}
		#endregion

		#region BackColorTo
		public Color BackColorTo
		{
			get { return Color.FromArgb(BackColorToArgb); }
			set { BackColorToArgb = value.ToArgb(); }
		}
		#endregion

		/// <summary>
		/// This is another name for the FontInfo association; both read and write the same child.
		/// </summary>
		public FontInfo TitleFontInfo
		{
			get { return FontInfo; }
			set { FontInfo = value; }
		}
		#endregion

		#region Create
		/// <summary>
		/// Creates a new instance of the ChartDisplayProperties class.
		/// </summary>
		internal static ChartDisplayProperties Create()
		{
			ChartDisplayProperties entity = new ChartDisplayProperties();
			return entity;
		}
		#endregion

		#region OnCreated
		/// <summary>
		/// This method is called within the constructor.
		/// </summary>
		partial void OnCreated()
		{
			// The constructor first sets these references to default(EntityRef) and then calls
			// this method. The new children here replace those empty references, so a new chart
			// starts with all three children at 600 by 300.
			this._chartFrame = new EntityRef<ChartFrame>(ChartFrame.Create());
			this._fontInfo = new EntityRef<FontInfo>(FontInfo.Create());
			this._legendDefinition = new EntityRef<LegendDefinition>(LegendDefinition.Create());
			_backColorFromArgb = Color.WhiteSmoke.ToArgb();
			_backColorToArgb = Color.LightSteelBlue.ToArgb();
			_height = 300;
			_width = 600;
		}
		#endregion

		#region OnChartDefinitionIdChanged
		/// <summary>
		/// Propagates the parent's primary key down to  children.
		/// </summary>
		private void OnChartDefinitionIdChanged()
		{
			// Each child joins on ChartDefinitionId, so all three must carry the parent's key.
			ChartFrame.ChartDefinitionId = ChartDefinitionId;
			FontInfo.ChartDefinitionId = ChartDefinitionId;
			LegendDefinition.ChartDefinitionId = ChartDefinitionId;
		}
		#endregion

		#region Metadata
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}
		#endregion

		#region GetEntityType
		private static readonly Type _type = typeof (ChartDisplayProperties);

		public override Type GetEntityType()
		{
			return _type;
		}
		#endregion
	}
	#endregion
}
