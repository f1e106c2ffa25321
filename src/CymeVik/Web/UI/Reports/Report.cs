/*
 * Describes one report: its id, display name, description, template flag and the parameters it
 * accepts. Parameters are held twice, in a list that keeps the order they were added and in a
 * dictionary keyed by parameter name, and AddParameter fills both. Equality, hashing and sorting
 * all go by Name rather than Id, so two reports with the same name count as equal.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.UI.Reports
{
	public class Report : IComparable<Report>, IDescriptiveEntity, IEntity
	{
		private readonly Dictionary<string, ReportParameter> _parameterDictionary = new Dictionary<string, ReportParameter>();
		private readonly List<ReportParameter> _parameters = new List<ReportParameter>();

		private readonly string _description;
		private readonly int _id;
		private readonly string _name;
		private readonly bool _usesReportProcessor;

		public string Description {
			get { return _description; }
		}

		public int Id {
			get { return _id; }
		}

		public bool IsReportTemplate {
			get { return _usesReportProcessor; }
		}

		public int EntityId {
			get { return Id; }
		}

		public string Name {
			get { return _name; }
		}

		public Dictionary<string, ReportParameter> ParameterDictionary {
			get { return _parameterDictionary; }
		}

		public List<ReportParameter> Parameters {
			get { return _parameters; }
		}

		public Report(int id, string name, string description, bool usesReportProcessor) {
			_id = id;
			_description = description;
			_name = name;
			_usesReportProcessor = usesReportProcessor;
		}

		public override bool Equals(object obj) {
			// A non-Report argument returns false.
			return Equals(obj as Report);
		}

		public override int GetHashCode() {
			return _name.GetHashCode();
		}

		public void AddParameter(ReportParameter parameter) {
			Parameters.Add(parameter);
			// Dictionary.Add throws on a repeated or null name, so parameter names must be unique
			// within one report.
			ParameterDictionary.Add(parameter.Name, parameter);
		}

		#region IComparable<Report> Members

		public int CompareTo(Report other) {
			// Culture-sensitive name ordering; ReportManager's sort of its report list relies on
			// it.
			return Name.CompareTo(other.Name);
		}

		#endregion

		#region IEquatable<Report> Members

		public bool Equals(Report obj) {
			if (obj == null) {
				return false;
			}
			else {
				return Name.Equals(obj.Name);
			}
		}

		#endregion
	}
}
