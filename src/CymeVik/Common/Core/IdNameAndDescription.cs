/*
 * Immutable id, name and description triple usable as an IDescriptiveEntity; EntityId returns the
 * same value as Id, and Metadata always throws NotSupportedException.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core
{
	public class IdNameAndDescription : IDescriptiveEntity
	{
		private readonly int _id;
		private readonly string _description;
		private readonly string _name;

		public int Id
		{
			get { return _id; }
		}

		public string Description
		{
			get { return _description; }
		}

		#region IDescriptiveEntity Members

		public int EntityId
		{
			get { return Id; }
		}

		public string Name
		{
			get { return _name; }
		}

		public IEntityMetadata Metadata
		{
            get { throw new NotSupportedException(); }
		}

		#endregion

		/// <summary>
		/// The description comes before the name in the argument order.
		/// </summary>
		public IdNameAndDescription(int id, string description, string name)
		{
			_id = id;
			_description = description;
			_name = name;
		}
	}
}
