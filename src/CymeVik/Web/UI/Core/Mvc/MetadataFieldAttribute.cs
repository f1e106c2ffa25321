using System;

namespace CymeVik.Web.UI.Core.Mvc
{
	/// <summary>
	/// Apply this attribute to any property or field, to look up metadata, and validation
	/// based on the supplied field name.
	/// 
	/// Example : [MetadataField("StudyName")]
	/// 
	/// This constant field must be defined on this type, or on any class deriving from this type.
	/// 
	/// namespace Test.Models
	/// {
	///		[MetadataType(typeof(Subject_Metadata))]
	///		public class Subject
	///		{
	///			public const string FirstNameField = "FirstName";
	///
	///			private string _firstName;
	///
	///			[MetadataField(FirstNameField)]
	///			public string FirstName
	///			{
	///				get { return _firstName; }
	///				set { _firstName = value; }
	///			}
	///		}
	///	}
	/// </summary>
	public class MetadataFieldAttribute : Attribute
	{
		/// <summary>
		/// Name of the metadata field used to look up metadata and validation.
		/// </summary>
		public string Name { get; private set; }

		public MetadataFieldAttribute(string name)
		{
			Name = name;
		}
	}
}
