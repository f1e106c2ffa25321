using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Interaction logic to the data layer for everything regarding VariableGroup objects.
	/// </summary>
	public static class VariableGroupDAO
	{
		#region GetVariableGroups

		/// <summary>
		/// Get all variable groups (and its related rows beneath, like variables and picklist 
		/// elements) that match the passed in variable group identities and external variable group ids.
		/// </summary>
		/// <param name="variableGroupIdentities">IDs of variable groups</param>
		/// <param name="externalVariableGroupIds">IDs for external VGs</param>
		/// <param name="variableGroups">The variable groups found (output result)</param>
		/// <param name="variables">The variables found (output result)</param>
		/// <param name="pickLists">The picklists found (output result)</param>
		/// <param name="missingValues">The missing values (output result)</param>
		public static void GetVariableGroups(IList<int> variableGroupIdentities, IList<int> externalVariableGroupIds,
		                                     IDictionary<int, VariableGroupExtImpl> variableGroups,
		                                     IDictionary<int, IVariableExt> variables, List<IPickListElement> pickLists,
		                                     List<IMissingValue> missingValues)
		{
			// Loads every requested group, with its variables, picklist elements and missing
			// values, in one call. The procedure must return four result sets in this order:
			// groups, variables, picklist elements, missing values.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupIdentitiesSelect");

			// Both identity lists go in as table-valued parameters, so any number of ids can be
			// fetched in one round trip.
			command.Parameters.Add(SqlUtil.CreateDataTableParam("VariableGroupIdentities", variableGroupIdentities));
			command.Parameters.Add(SqlUtil.CreateDataTableParam("ExternalVariableGroupIds", externalVariableGroupIds));

			// The connection is opened here and closed in the finally block, so it is released
			// even when a result set is missing and an exception is thrown.
			var conn = SqlConnectionFactory.Instance.Connection;
			command.Connection = conn;
			conn.Open();
			try
			{
				using (SqlDataReader reader = command.ExecuteReader())
				{
					// The first result set holds the group rows. The output dictionary is keyed by
					// VariableGroupId, so a group id that appears twice throws on Add.
					ReadVariableGroupData(reader, variableGroups);

                    // NextResult moves to the next result set. If there isn't one, the procedure
                    // returned fewer sets than this method expects, and reading stops with an
                    // exception rather than leaving the outputs partly filled without notice.
                    if (reader.NextResult())
                    {
                        ReadVariableData(reader, variables);
                    }
                    else
                    {
                        throw new Exception("Could not find ResultSet for Variable Data");
                    }

                    // The picklist elements are the third result set. They are collected into a
                    // flat list and are not attached to their variables here.
                    if (reader.NextResult())
                    {
                        ReadPickListData(reader, pickLists);
                    }
                    else
                    {
                        throw new Exception("Could not find ResultSet for PickList Data");
                    }

                    // The missing values are the fourth and last result set. Any further result
                    // sets are ignored.
                    if (reader.NextResult())
                    {
                        ReadMissingValueData(reader, missingValues);
                    }
                    else
                    {
                        throw new Exception("Could not find ResultSet for Missing Values Data");
                    }
				}
			}
			finally
			{
				conn.Close();
			}
		}

		#endregion GetVariableGroups

		#region GetVariableGroupWhereUsed 

		/// <summary>
		/// Gets a list of where a variablegroup is used 
		/// </summary>
		/// <param name="projectId">project we're in</param>
		/// <param name="variableGroupId">variablegroup to retrieve</param>
		/// <returns>List of "used in" entries</returns>
		public static List<UsingEntityWithParent> GetVariableGroupWhereUsed(int? projectId, int variableGroupId)
		{
			// Reports every entity that refers to the group. Each row pairs the using entity with
			// its parent, for example a variable expression inside its variable.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupWhereUsedSelect");
			// A null ProjectId is passed to the procedure as a nullable parameter rather than
			// being rejected here.
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupId));
			// The EntityType values are passed in so that the procedure tags each row with the
			// same numbers this code casts back to EntityType. Changing an enum value without
			// matching the procedure would mislabel the results.
			command.Parameters.Add(SqlUtil.CreateIntParam("DataSetEntityTypeId", (int) EntityType.DataSet));
			command.Parameters.Add(SqlUtil.CreateIntParam("FilterEntityTypeId", (int) EntityType.Filter));
			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalExpressionEntityTypeId", (int) EntityType.IntervalExpression));
			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalEntityTypeId", (int) EntityType.Interval));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectEntityTypeId", (int) EntityType.Project));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectSubjectExpressionEntityTypeId", (int) EntityType.ProjectSubjectExpression));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectSubjectVariableAuditLogEntityTypeId", (int) EntityType.ProjectSubjectVariableAuditLog));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectSubjectVariableDoubleAuditLogEntityTypeId", (int) EntityType.ProjectSubjectVariableDoubleAuditLog));
			command.Parameters.Add(SqlUtil.CreateIntParam("QueryEntityTypeId", (int) EntityType.Query));
			command.Parameters.Add(SqlUtil.CreateIntParam("ScreeningExpressionEntityTypeId", (int) EntityType.ScreeningExpression));
			command.Parameters.Add(SqlUtil.CreateIntParam("StratificationFactorEntityTypeId", (int) EntityType.StratificationFactor));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateEntityTypeId", (int) EntityType.SubjectReportTemplate));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupExpressionEntityTypeId", (int) EntityType.VariableGroupDependency));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableEntityTypeId", (int) EntityType.Variable));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableExpressionEntityTypeId", (int) EntityType.VariableExpression));
			var conn = SqlConnectionFactory.Instance.Connection;
			command.Connection = conn;
			conn.Open();
			try
			{
				// If nothing uses the group, an empty list is returned, never null.
				var usingEntities = new List<UsingEntityWithParent>();
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var parentEntityId = SqlUtil.ReadIntValue(reader, "ParentId");
						var parentEntityName = SqlUtil.ReadStringValue(reader, "ParentName");
						// ParentTypeId and EntityTypeId are cast straight to EntityType. A number
						// the enum does not define still casts without error.
						var parentEntityType = (EntityType) SqlUtil.ReadIntValue(reader, "ParentTypeId");
						var entityId = SqlUtil.ReadIntValue(reader, "EntityId");
						var entityName = SqlUtil.ReadStringValue(reader, "EntityName");
						var entityType = (EntityType) SqlUtil.ReadIntValue(reader, "EntityTypeId");
						var usingEntity = new UsingEntityWithParent(parentEntityId, parentEntityName, parentEntityType, entityId, entityName, entityType);
						usingEntities.Add(usingEntity);
					}
				}

				return usingEntities;
			}
			finally
			{
				conn.Close();
			}
		}

		#endregion GetVariableGroupWhereUsed 

		#region GetVariableGroupRevisions

		/// <summary>
		/// Returns all revisions of variable groups for the passed in variableGroupId.
		/// </summary>
		/// <param name="variableGroupId">The variable group id</param>
		/// <returns>A list of all VariableGroupRevisions for the passed in variable group id</returns>
		public static List<VariableGroupRevision> GetVariableGroupRevisions(int variableGroupId)
		{
			// Lists every revision stored for one group id. Each row pairs the identity of a
			// stored row with its revision number.
			var variableGroupRevisions = new List<VariableGroupRevision>();
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupRevisionListSelect");

			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupId));

			var conn = SqlConnectionFactory.Instance.Connection;
			command.Connection = conn;

			try
			{
				// The Open call sits inside the try here, unlike the other readers, so the finally
				// block also runs when opening fails.
				conn.Open();
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var variableGroupIdentity = (Identity) SqlUtil.ReadIntValue(reader, "VariableGroupIdentity");

						var revision = SqlUtil.ReadIntValue(reader, "Revision");

						var variableGroupRevision = new VariableGroupRevision(variableGroupIdentity, revision);

						variableGroupRevisions.Add(variableGroupRevision);
					}
				}

				return variableGroupRevisions;
			}
			finally
			{
				conn.Close();
			}
		}

		#endregion

		#region GetSubjectVariableGroupsForSetup

		/// <summary>
		/// Gets the Variable Groups for a the customer passed that are currently latest in setup
		/// and tagged to allow subject data entry.
		/// </summary>
		/// <param name="customerId">the customerId</param>
		/// <returns>VariableGroupDataTable</returns>
		public static VariableGroupLinkDataSet.VariableGroupDataTable GetSubjectVariableGroupsForSetup(int customerId)
		{
			// The adapter opens and closes the connection itself during Fill, so no explicit Open
			// or Close is needed.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupForSetupCategorySubjectSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

			var adapter = new SqlDataAdapter {SelectCommand = command};
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			// Fill loads the rows into a typed table. Columns the procedure returns that the table
			// does not define are added to it or ignored according to the adapter's default
			// mapping.
			var dataTable = new VariableGroupLinkDataSet.VariableGroupDataTable();
			adapter.Fill(dataTable);
			return dataTable;
		}

		#endregion GetSubjectVariableGroupsForSetup

		#region SelectCurrentPublishedVariableGroupsByCategory

		/// <summary>
		/// Gets the current published VariableGroups of a category.
		/// </summary>
		/// <param name="customerId">The customer id</param>
		/// <param name="projectId">the project id</param>
		/// <param name="category">the category that the variablegroup is for</param>
		/// <returns>A dataset containing the variablegroup</returns>
		public static VariableGroupLinkDataSet.VariableGroupDataTable SelectCurrentPublishedVariableGroupsByCategory(int customerId, int? projectId, VariableGroupCategory? category)
		{
			// Returns only published, current groups.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupByCategoryCurrentSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
			// A null category is sent as a null CategoryId, so the category filter is left to the
			// procedure. The shown code gives no rule for that case.
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("CategoryId", (int?) category));
			var adapter = new SqlDataAdapter {SelectCommand = command};
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			var dataTable = new VariableGroupLinkDataSet.VariableGroupDataTable();
			adapter.Fill(dataTable);
			return dataTable;
		}

		#endregion SelectCurrentPublishedVariableGroupsByCategory

		#region SelectLatestVariableGroupsByCategory

		/// <summary>
		/// Gets the latest VariableGroups of a category, regardless of whether or not the variable group has been published or not.
		/// </summary>
		/// <param name="customerId">The customer id</param>
		/// <param name="projectId">the project id</param>
		/// <param name="category">the category that the variablegroup is for</param>
		/// <returns>A dataset containing the variablegroup</returns>
		public static VariableGroupLinkDataSet.VariableGroupDataTable SelectLatestVariableGroupsByCategory(int customerId, int? projectId, VariableGroupCategory category)
		{
			// Unlike the published lookup, the category here is required and is always sent as a
			// value.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupByCategoryLatestSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", (int) category));
			var adapter = new SqlDataAdapter {SelectCommand = command};
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			var dataTable = new VariableGroupLinkDataSet.VariableGroupDataTable();
			adapter.Fill(dataTable);
			return dataTable;
		}

		#endregion SelectLatestVariableGroupsByCategory

		#region SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry

		/// <summary>
		/// Gets the subject and project subject variable groups that are avaiable for subject data entry to run against 
		/// for a specific subject in a specific project.
		/// </summary>
		/// <param name="customerId">the customer identity</param>
		/// <param name="projectId">the id of the project</param>
		/// <param name="subjectId">the id of the subject</param>
		/// <returns>a list of <c>SubjectVariableGroupSummary</c></returns>
		public static List<SubjectVariableGroupSummary> SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry(int customerId, int projectId, int subjectId)
		{
			// Returns one summary per group that the subject can enter data into, including
			// completion status and the counts of required variables.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupForSubjectByProjectSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
			var subjectVariableGroups = new List<SubjectVariableGroupSummary>();
			// The using block disposes the connection, which also closes it, even if reading
			// throws.
			using (SqlConnection connection = SqlConnectionFactory.Instance.Connection)
			{
				command.Connection = connection;
				connection.Open();
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var id = SqlUtil.ReadIntValue(reader, "VariableGroupId");
						var revision = SqlUtil.ReadIntValue(reader, "Revision");
						var subjectVariableGroup = new SubjectVariableGroupSummary(id, revision)
						                           	{
						                           		VariableGroupName = SqlUtil.ReadStringValue(reader, "VariableGroupName"),
						                           		Category = (VariableGroupCategory) SqlUtil.ReadIntValue(reader, "CategoryId"),
						                           		DisplayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder"),
														DataCompletionStatus = (DataCompletionStatus) SqlUtil.ReadIntValue(reader, "DataCompletionStatusId"),
														IsSigned = SqlUtil.ReadBit(reader, "IsSigned"),
														RequiredVariableCount = SqlUtil.ReadIntValue(reader, "RequiredVariableCount"),
														RequiredVariableValueCount = SqlUtil.ReadIntValue(reader, "RequiredVariableValueCount"),
						                           	};

						subjectVariableGroups.Add(subjectVariableGroup);
					}
				}
			}
			return subjectVariableGroups;
		}

		#endregion SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry

		#region SelectCanBeCopiedToOtherProjects 

		/// <summary>
		/// Gets the VariableGroups from CurrentVariableGroups that are eligible to be copied to "other" projects.
		/// </summary>
		/// <param name="userId">the userId</param>
		/// <param name="projectId">the projectId</param>
		/// <returns>A dataset containing the variablegroup</returns>
		public static VariableGroupLinkDataSet.VariableGroupDataTable SelectCanBeCopiedToOtherProjects(int userId, int projectId)
		{
			// Lists the groups that the user may copy into other projects.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupCanBeCopiedSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			// The project management role id is always sent, so eligibility is checked against
			// that role only.
			command.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRole.ProjectManagement.RoleId));
			var adapter = new SqlDataAdapter {SelectCommand = command};
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			var dataTable = new VariableGroupLinkDataSet.VariableGroupDataTable();
			adapter.Fill(dataTable);
			return dataTable;
		}

		#endregion SelectCanBeCopiedToOtherProjects 

		#region SelectData

		/// <summary>
		/// Gets the VariableGroups based off of the variableGroupIdentity.
		/// </summary>
		/// <param name="connection">The data connection to load the data </param>
		/// <param name="variableGroupIdentity">The variableGroupIdentity of the variablegroup</param>
		/// <returns>A dataset containing the variablegroup</returns>
		public static VariableGroupLinkDataSet SelectData(SqlConnection connection, Identity variableGroupIdentity)
		{
			// Loads a single group row into a new link dataset. The caller owns the connection and
			// its state.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupSelect");

			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", variableGroupIdentity.Value));
			var adapter = new SqlDataAdapter {SelectCommand = command};
			adapter.SelectCommand.Connection = connection;
			var dataSet = new VariableGroupLinkDataSet();
			// Only the VariableGroup table of the dataset is filled. Any other tables in it stay
			// empty.
			adapter.Fill(dataSet.VariableGroup);
			return dataSet;
		}

		#endregion SelectData

		#region GetAllProjectVariableGroups

		/// <summary>
		/// Gets all project variable groups for a project.
		/// </summary>
		/// <param name="customerId">Customer id</param>
		/// <param name="projectId">Project id</param>
		/// <param name="forProjectSetup">Only want the most current records returned?</param>
		/// <param name="isActiveOnly">Are we only interested in retrieving active records?</param>
		/// <returns></returns>
		public static List<IVariableGroup> GetAllProjectVariableGroups(int customerId, int projectId, bool forProjectSetup, bool isActiveOnly)
		{
			// When forProjectSetup is true, each row becomes a ReferenceableVariableGroup, which
			// also carries the revision, the published flag and the has-data flag. Otherwise each
			// row becomes a plain VariableGroupImpl.
			var variableGroups = new List<IVariableGroup>();
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupAllForProjectSelect");

			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			// ForProjectSetup also goes to the procedure, so both the rows chosen and the object
			// type built depend on it.
			command.Parameters.Add(SqlUtil.CreateBitParam("ForProjectSetup", forProjectSetup));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsActiveOnly", isActiveOnly));

			var conn = SqlConnectionFactory.Instance.Connection;
			command.Connection = conn;
			conn.Open();

			try
			{
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");

						var variableGroupIdentity = (Identity) SqlUtil.ReadIntValue(reader, "VariableGroupIdentity");

						var variableGroupName = SqlUtil.ReadStringValue(reader, "VariableGroupName");

						var description = SqlUtil.ReadStringValue(reader, "Description");

						var category = (VariableGroupCategory) SqlUtil.ReadIntValue(reader, "CategoryId");

						var displayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");

						// Revision, IsPublished and HasData are read for every row, but only the
						// setup branch uses them.
						var revision = SqlUtil.ReadIntValue(reader, "Revision");
						var allowOtherProjectsToCopy = SqlUtil.ReadBit(reader, "AllowOtherProjectsToCopy");

						var isActive = SqlUtil.ReadBit(reader, "IsActive");
						var isPublished = SqlUtil.ReadBit(reader, "IsPublished");

						// HasData is returned as an integer. Only the value 1 counts as true, so
						// 0, 2 or any other number reads as false.
						var hasData = SqlUtil.ReadIntValue(reader, "HasData") == 1;

						IVariableGroup variableGroup;
						if (forProjectSetup)
						{
							variableGroup = new ReferenceableVariableGroup(variableGroupId,
							                                      variableGroupIdentity,
							                                      variableGroupName,
							                                      description,
							                                      category,
							                                      displayOrder,
							                                      isActive,
							                                      revision,
							                                      isPublished,
							                                      allowOtherProjectsToCopy,
							                                      hasData);
						}
						else
						{
							variableGroup = new VariableGroupImpl(variableGroupId,
							                             variableGroupIdentity,
							                             variableGroupName,
							                             description,
							                             category,
							                             displayOrder,
							                             isActive,
							                             allowOtherProjectsToCopy);
						}

						variableGroups.Add(variableGroup);
					}
				}

				return variableGroups;
			}
			finally
			{
				conn.Close();
			}
		}

		#endregion GetAllProjectVariableGroups 

		#region Publish

		/// <summary>
		/// Publishes a VariableGroup.
		/// </summary>
		/// <param name="userId">The id of the user publishing the variable</param>
		/// <param name="variableGroupIdentity">The variable group identity associated with the variable group to be published</param>
		/// <param name="changeReason">The reason the variable was published</param>
		/// <param name="lastUpdateDate">We want to make sure we didn't overwrite their changes so we pass the last time 
		/// the user loaded their data and stored locally on the client side.</param>
		public static void Publish(int userId, Identity variableGroupIdentity, string changeReason, DateTime lastUpdateDate)
		{
			// Publishes the group revision named by the identity.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupPublish");
			command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", variableGroupIdentity.Value));
			// The change reason is sent as varchar(3000).
			command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
			// LastUpdateDate is the time the client last loaded the group. The procedure uses it
			// to detect edits made since then.
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", lastUpdateDate));

			command.Connection = SqlConnectionFactory.Instance.Connection;
			command.Connection.Open();

			try
			{
				command.ExecuteNonQuery();
			}
			catch (SqlException sqlException)
			{
				// SQL errors go to HandleSqlException. Whether this method then throws depends on
				// that helper.
				SqlUtil.HandleSqlException(sqlException);
			}
			finally
			{
				command.Connection.Close();
			}
		}

		#endregion Publish 

		#region UnPublish

		/// <summary>
		/// Unpublishes a VariableGroup
		/// </summary>
		/// <param name="userId">The id of the user unpublishing the variable</param>
		/// <param name="variableGroupIdentity">The variable group identity associated with the variable group to be unpublished</param>
		/// <param name="changeReason">The reason the variable was unpublished</param>
		/// <param name="lastUpdateDate">We want to make sure we didn't overwrite their changes so we pass the last time 
		/// the user loaded their data and stored locally on the client side.</param>
		public static void UnPublish(int userId, Identity variableGroupIdentity, string changeReason, DateTime lastUpdateDate)
		{
			// Same parameters and checks as Publish, but the procedure called is
			// dbo.VariableGroupUnPublish.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupUnPublish");
			command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", variableGroupIdentity.Value));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", lastUpdateDate));

			command.Connection = SqlConnectionFactory.Instance.Connection;
			command.Connection.Open();

			try
			{
				command.ExecuteNonQuery();
			}
			catch (SqlException sqlException)
			{
				SqlUtil.HandleSqlException(sqlException);
			}
			finally
			{
				command.Connection.Close();
			}
		}

		#endregion UnPublish 

		#region DeleteAllRevisions

		/// <summary>
		/// Deletes all revisions and their dependents for a variableGroupId.
		/// </summary>
		/// <param name="userId">The id of the user deleting the variable</param>
		/// <param name="variableGroupId">The variable group Id associated with the variable group to be deleted</param>
		/// <param name="changeReason">The reason the variable was deleted</param>
		public static void DeleteAllRevisions(int userId, int variableGroupId, string changeReason)
		{
			// Deletes every revision by passing the group id and no identity. The
			// DeleteAllRevisions flag is set and DoRevert is cleared.
			var conn = SqlConnectionFactory.Instance.Connection;
			SqlCommand command = CreateDeleteCommand(conn, userId, variableGroupId, default(Identity), true, false, changeReason);

			try
			{
				conn.Open();
				command.ExecuteNonQuery();
			}
			catch (SqlException sqlException)
			{
				SqlUtil.HandleSqlException(sqlException);
			}
			finally
			{
				conn.Close();
			}
		}

		#endregion DeleteAllRevisions 

		#region DeleteRevision

		/// <summary>
		/// Deletes the revision and it's dependents based off of the variableGroupIdentity passed.  
		/// </summary>
		/// <param name="userId">The id of the user deleting the variable</param>
		/// <param name="variableGroupIdentity">The variable group identity associated with the variable group to be deleted</param>
		/// <param name="changeReason">The reason the variable was deleted</param>
		/// <returns>The next latest revision of the variable after deleting. This will change to 'n/a' if there are no more revisions</returns>
		public static Identity DeleteRevision(int userId, Identity variableGroupIdentity, string changeReason)
		{
			// Deletes one revision by passing its identity and no group id. Neither the delete-all
			// flag nor the revert flag is set.
			var conn = SqlConnectionFactory.Instance.Connection;
			SqlCommand command = CreateDeleteCommand(conn, userId, null, variableGroupIdentity, false, false, changeReason);
			try
			{
				conn.Open();
				command.ExecuteNonQuery();
				// The procedure writes the next latest revision into the NextVariableGroupIdentity
				// output parameter. A null there means no revisions remain, and the default
				// Identity is returned instead.
				if (SqlUtil.GetNullableIntFromOutputParameter(command, "NextVariableGroupIdentity") is int value)
				{
					return new Identity(value);
				}
				return default(Identity);
			}
			catch (SqlException sqlException)
			{
				SqlUtil.HandleSqlException(sqlException);
			}
			finally
			{
				conn.Close();
			}
			// This line is reached only when HandleSqlException returns without throwing. It then
			// yields the default Identity.
			return default(Identity);
		}

		#endregion DeleteRevision 

		#region RevertRevision

		/// <summary>
		/// Reverts the revision and it's dependents based off of the variableGroupIdentity passed.  
		/// </summary>
		/// <param name="userId">The id of the user reverting the variable</param>
		/// <param name="variableGroupIdentity">The variable group identity associated with the variable group to be reverted</param>
		/// <returns>The next latest revision of the variable after reverting</returns>
		public static Identity RevertRevision(int userId, Identity variableGroupIdentity)
		{
			// A revert uses the same delete procedure with DoRevert set and no change reason.
			var conn = SqlConnectionFactory.Instance.Connection;
			SqlCommand command = CreateDeleteCommand(conn, userId, null, variableGroupIdentity, false, true, null);
			try
			{
				conn.Open();
				command.ExecuteNonQuery();
				// Unlike DeleteRevision, this reads the output as a non-nullable int, so a revert
				// always expects a next revision to exist.
				return new Identity(SqlUtil.GetIntFromOutputParameter(command, "NextVariableGroupIdentity"));
			}
			catch (SqlException sqlException)
			{
				SqlUtil.HandleSqlException(sqlException);
			}
			finally
			{
				conn.Close();
			}
			return default(Identity);
		}

		#endregion RevertRevision 

		#region UpdateData

		/// <summary>
		/// Updates the data the passed in the VariableGroupDataTable by adding and/or updating records.
		/// </summary>
		/// <param name="connection">The connection to use</param>
		/// <param name="transaction">The transaction to use</param>
		/// <param name="updateDataSet">The variablegroup data table to update with</param>
		public static void UpdateData(SqlConnection connection, SqlTransaction transaction, VariableGroupLinkDataSet updateDataSet)
		{
			// Saves new and changed group rows through the caller's connection and transaction. No
			// delete command is set, so a row marked deleted cannot be saved and makes Update
			// fail.
			var adapter = new SqlDataAdapter();

			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.UpdateCommand = CreateUpdateCommand(connection);
			adapter.InsertCommand.Transaction = transaction;
			adapter.UpdateCommand.Transaction = transaction;

			// This must run before Update, because it sets the LayoutTemplateAction column that
			// the update command sends.
			SetLayoutTemplateAction(updateDataSet);

			try
			{
				adapter.Update(updateDataSet.VariableGroup);
			}
			catch (SqlException sqlException)
			{
				SqlUtil.HandleSqlException(sqlException);
			}
		}

		#endregion UpdateData 

		#region UpdateLimitedData

		/// <summary>
		/// Updates a very limited amount of columns for a variable group.
		/// </summary>
		/// <param name="variableGroups">The variableGroups to update</param>
		public static void UpdateLimitedData(VariableGroupLinkDataSet.VariableGroupDataTable variableGroups)
		{
			using (var context = new SqlContext())
			{
				// The limited update runs inside the SqlContext transaction. Only the columns
				// listed in CreateUpdateLimitedCommand are written.
				var adapter = new SqlDataAdapter {UpdateCommand = CreateUpdateLimitedCommand(context.Transaction)};

				try
				{
					adapter.Update(variableGroups);
					// The change-tracking date is touched after the rows are saved and inside the
					// same context, so a failure in either step goes to HandleException.
					UpdateChangeTrackingDate(context, variableGroups);
				}
				catch (Exception exception)
				{
					context.HandleException(exception);
				}
			}
		}

		/// <summary>
		/// Marks the customer or the project as changed, depending on the group category, so that
		/// readers of the tracker date can see the change.
		/// </summary>
		private static void UpdateChangeTrackingDate(SqlContext context, VariableGroupLinkDataSet.VariableGroupDataTable variableGroups)
		{
			//all records should be the same VariableGroup, so just use the first
			if (variableGroups.Count <= 0)
			{
				// An empty table saves nothing, so there is nothing to mark.
				return;
			}

			// Only the first row is consulted, on the assumption that every row belongs to the
			// same group.
			VariableGroupLinkDataSet.VariableGroupRow row = variableGroups[0];
			switch ((VariableGroupCategory) row.CategoryId)
			{
				case VariableGroupCategory.Subject:
					CustomerDAO.UpdateChangeTrackerDate(context, row.CustomerId);
					break;
				case VariableGroupCategory.ProjectSubject:
				case VariableGroupCategory.Interval:
					ProjectDAO.UpdateProjectSubjectAndEncounterVariableChangeTrackerDate(context, row.ProjectId);
					// Any other category updates no tracker date.
					break;
			}
		}
		#endregion

	    /// <summary>
		/// Sets the layout template action.
		/// </summary>
		/// <param name="updateDataSet">The update data set.</param>
		private static void SetLayoutTemplateAction(VariableGroupLinkDataSet updateDataSet)
		{
			// Works out how the procedure should treat the layout template: "Insert", "Delete",
			// "Update" or "None". This is decided only when the table holds exactly one modified
			// row. Otherwise the action column is left as it is.
			if (updateDataSet.VariableGroup.Count != 1)
			{
				return;
			}

			DataColumn templateColumn = updateDataSet.VariableGroup.LayoutTemplateColumn;
			VariableGroupLinkDataSet.VariableGroupRow variableGroup = updateDataSet.VariableGroup[0];

			if (variableGroup.RowState != DataRowState.Modified)
			{
				return;
			}

			// The original value was null and the current one is not, so the template is new.
			if (variableGroup.IsNull(templateColumn, DataRowVersion.Original) && !variableGroup.IsLayoutTemplateNull())
			{
				variableGroup.LayoutTemplateAction = "Insert";
				return;
			}

			//if it wasn't null before, but it now is, that means they deleted the template information
			if (!variableGroup.IsNull(templateColumn, DataRowVersion.Original) && variableGroup.IsLayoutTemplateNull())
			{
				variableGroup.LayoutTemplateAction = "Delete";
				return;
			}

			// The template existed before and still does. It counts as changed if any of the
			// header, override header, override footer, footer or template text differs from its
			// original.
			if (!variableGroup.IsNull(templateColumn, DataRowVersion.Original) &&
			    !variableGroup.IsLayoutTemplateNull() &&
			    (!DataSetUtils.AreOriginalAndCurrentStringValuesEqual(variableGroup, updateDataSet.VariableGroup.LayoutTemplateHeaderColumn) ||
			     !DataSetUtils.AreOriginalAndCurrentStringValuesEqual(variableGroup, updateDataSet.VariableGroup.LayoutTemplateOverrideHeaderColumn) ||
			     !DataSetUtils.AreOriginalAndCurrentStringValuesEqual(variableGroup, updateDataSet.VariableGroup.LayoutTemplateOverrideFooterColumn) ||
			     !DataSetUtils.AreOriginalAndCurrentStringValuesEqual(variableGroup, updateDataSet.VariableGroup.LayoutTemplateFooterColumn) ||
			     !DataSetUtils.AreOriginalAndCurrentStringValuesEqual(variableGroup, updateDataSet.VariableGroup.LayoutTemplateColumn)))
			{
				variableGroup.LayoutTemplateAction = "Update";
				return;
			}

			// None is set when the template was null before and is still null, and when it is
			// unchanged.
			variableGroup.LayoutTemplateAction = "None";
		}

		#region CreateInsertCommand

		/// <summary>
		/// Creates the insert command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns></returns>
		private static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupInsert");
			// For the insert command, the VariableGroupIdentity, VariableGroupId, IsPublished and
			// LastUpdateDate parameters are marked true. This presumably makes them output values
			// returned into the row. The exact meaning depends on SqlUtil.
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", true));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", true));
			command.Parameters.Add(SqlUtil.CreateIntParam("Revision", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsPublished", true));

			AddCommonParameters(command);

			command.Connection = connection;
			return command;
		}

		#endregion CreateInsertCommand 

		#region CreateUpdateCommand

		/// <summary>
		/// Creates the update command.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns></returns>
		private static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupUpdate");
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
			command.Parameters.Add(SqlUtil.CreateDecimalParam("DisplayOrderNew", false));
			// The parameter takes six characters, which fits the longest action word, "Insert" or
			// "Delete".
			command.Parameters.Add(SqlUtil.CreateVarcharParam("LayoutTemplateAction", 6, false));

			AddCommonParameters(command);

			command.Connection = connection;

			return command;
		}

		#region AddCommonParameters to both Insert and Update Commands

		/// <summary>
		/// Adds the common parameters to both Insert and Update commands.
		/// </summary>
		/// <param name="command">The command.</param>
		private static void AddCommonParameters(SqlCommand command)
		{
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableGroupName", 80, false));
			// DisplayOrder is marked true here, as is LastUpdateDate, unlike the other common
			// parameters.
			command.Parameters.Add(SqlUtil.CreateIntParam("DisplayOrder", true));
			command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, false));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Layout", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("LayoutTemplateTypeId", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("LayoutTemplateHeader", 2500, false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("LayoutTemplateOverrideHeader", 500, false));
			command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("LayoutTemplate", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("LayoutTemplateOverrideFooter", 500, false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("LayoutTemplateFooter", 500, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsActive", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsNameDisplayed", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("HasPageBreakBefore", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsElectronicSignatureRequired", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowOtherProjectsToCopy", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowSubjectsToEnterData", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowDoubleDataEntry", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DefaultAnswerWidth", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DefaultPromptWidth", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DefaultLeftColumnWidth", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DefaultRightColumnWidth", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("DisplayRequiredFieldIndicators", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("DisplayVariableNumbers", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("CssClass", 80, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
		}

		#endregion AddCommonParameters to both Insert and Update Commands

		#endregion CreateUpdateCommand

		/// <summary>
		/// Creates the limited update command.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <returns></returns>
		private static SqlCommand CreateUpdateLimitedCommand(SqlTransaction transaction)
		{
			// Sends only the naming, display, permission and width columns. Layout, category and
			// ownership columns are left untouched.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupLimitedUpdate");
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableGroupName", 80, false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DisplayOrder", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsNameDisplayed", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("HasPageBreakBefore", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowOtherProjectsToCopy", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowSubjectsToEnterData", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowDoubleDataEntry", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DefaultAnswerWidth", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DefaultPromptWidth", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DefaultLeftColumnWidth", false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DefaultRightColumnWidth", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("DisplayRequiredFieldIndicators", false));
			command.Parameters.Add(SqlUtil.CreateBitParam("DisplayVariableNumbers", false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("CssClass", 80, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));


			// The command is bound to the transaction's own connection, so it runs inside the
			// caller's context.
			command.Connection = transaction.Connection;
			command.Transaction = transaction;
			return command;
		}

		#region CreateDeleteCommand

		/// <summary>
		/// Create the delete command for a variablegroup.
		/// </summary>
		/// <param name="connection">The connection to use</param>
		/// <param name="userId">The user id</param>
		/// <param name="variableGroupId">The variablegroup id</param>
		/// <param name="variableGroupIdentity">The variablegroup identity</param>
		/// <param name="deleteAllRevisions">Delete all revisions of the variablegroup</param>
		/// <param name="doRevert">Revert or delete</param>
		/// <param name="changeReason">reason</param>
		/// <returns>The delete command</returns>
		private static SqlCommand CreateDeleteCommand(SqlConnection connection, int userId, int? variableGroupId, Identity variableGroupIdentity, bool deleteAllRevisions, bool doRevert, string changeReason)
		{
			// A single procedure handles three cases. Delete all is chosen by the group id and the
			// delete-all flag. Delete one is chosen by the identity. Revert is chosen by the
			// identity and the revert flag.
			var command = SqlUtil.CreateSqlCommand("dbo.VariableGroupDelete");
			command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableGroupId", variableGroupId));
			// The default Identity has no value and is sent as null. This is how
			// DeleteAllRevisions leaves the identity out.
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableGroupIdentity", variableGroupIdentity.HasValue ? variableGroupIdentity.Value : (int?) null));
			command.Parameters.Add(SqlUtil.CreateBitParam("DeleteAllRevisions", deleteAllRevisions));
			command.Parameters.Add(SqlUtil.CreateBitParam("DoRevert", doRevert));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
			// NextVariableGroupIdentity is an output parameter that starts as null. The delete and
			// revert paths read it after the procedure runs.
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("NextVariableGroupIdentity", null, true));
			command.Connection = connection;
			return command;
		}

		#endregion CreateDeleteCommand 

		#region ReadMissingValueData

		/// <summary>
		/// Reads the data for missing values.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="missingValues">The structure to place them.</param>
		private static void ReadMissingValueData(SqlDataReader reader, List<IMissingValue> missingValues)
		{
			while (reader.Read())
			{
				var variableIdentity = (Identity) SqlUtil.ReadIntValue(reader, "VariableIdentity");
				// The display name is read with the false flag, as are the other display strings.
				// The expression columns below are read differently.
				var displayName = SqlUtil.ReadStringValue(reader, "DisplayName", false);
				var missingValueBegin = SqlUtil.ReadDoubleValue(reader, "MissingValueBegin");
				var missingValueEnd = SqlUtil.ReadDoubleValue(reader, "MissingValueEnd");

				// The variable identity is stored in the missing value as a plain int.
				var missingValue = new MissingValueImpl((int) variableIdentity, displayName, missingValueBegin, missingValueEnd);
				missingValues.Add(missingValue);
			}
		}

		#endregion

		#region ReadPickListData

		/// <summary>
		/// Reads the data for the picklist.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="pickLists">The data structure to place picklists from the SQLDataReader.</param>
		private static void ReadPickListData(SqlDataReader reader, List<IPickListElement> pickLists)
		{
			while (reader.Read())
			{
				var variableId = SqlUtil.ReadIntValue(reader, "VariableId");
				var displayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");
				var pickListValue = SqlUtil.ReadDoubleValue(reader, "VariablePickListElementValue");
				var pickListDisplayValue = SqlUtil.ReadStringValue(reader, "DisplayName", false);
				var answerOverride = SqlUtil.ReadStringValue(reader, "DataEntryOverride", false);
				var isMissingValue = SqlUtil.ReadBit(reader, "IsMissingValue");

				var pickListElement = new PickListElementImpl(variableId, displayOrder, pickListValue, pickListDisplayValue, answerOverride, isMissingValue);
				pickLists.Add(pickListElement);
			}
		}

		#endregion

		#region ReadVariableData

		/// <summary>
		/// Reads the data for the variable.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="variables">The data structure to place variables from the SQLDataReader.</param>
		private static void ReadVariableData(SqlDataReader reader, IDictionary<int, IVariableExt> variables)
		{
			// An empty variable map is passed when expressions are built. Expressions are parsed
			// without resolving references to other variables at this point.
			IDictionary<string, IVariable> placeholder = new Dictionary<string, IVariable>(0);

			while (reader.Read())
			{
				var variableIdentity = (Identity) SqlUtil.ReadIntValue(reader, "VariableIdentity");

				var variableId = SqlUtil.ReadIntValue(reader, "VariableId");

				var variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");

				var categoryId = (VariableGroupCategory) SqlUtil.ReadIntValue(reader, "CategoryId");

				var varType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"));

				var requiredType = (RequiredType) SqlUtil.ReadIntValue(reader, "RequiredTypeId");

				var displayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");

				var variableName = SqlUtil.ReadStringValue(reader, "VariableName", false);

				var description = SqlUtil.ReadStringValue(reader, "Description", false);

				var dataExportName = SqlUtil.ReadStringValue(reader, "DataExportName", false);

				var dataEntryPrompt = SqlUtil.ReadStringValue(reader, "DataEntryPrompt", false);

				var answerControlSuffix = SqlUtil.ReadStringValue(reader, "AnswerControlSuffix", false);

				var help = SqlUtil.ReadStringValue(reader, "Help", false);

				var hint = SqlUtil.ReadStringValue(reader, "Hint", false);

				var instructions = SqlUtil.ReadStringValue(reader, "Instructions", false);

				var inputMask = SqlUtil.ReadStringValue(reader, "InputMask", false);

				var placeholderText = SqlUtil.ReadStringValue(reader, "PlaceholderText", false);

				var isActive = SqlUtil.ReadBit(reader, "IsActive");

				var isExportable = SqlUtil.ReadBit(reader, "IsExportable");

				var allowDoubleDataEntry = SqlUtil.ReadBit(reader, "AllowDoubleDataEntry");

				var includeMissingValuesForExpressions = SqlUtil.ReadBit(reader, "IncludeMissingValuesForExpression");

				var includeInMatrix = SqlUtil.ReadBit(reader, "IncludeInMatrix");

				var matrixFormat = SqlUtil.ReadBit(reader, "MatrixFormat");

				var pageBreakBefore = SqlUtil.ReadBit(reader, "PageBreakBefore");

				var pageBreakAfter = SqlUtil.ReadBit(reader, "PageBreakAfter");

				var defaultValue = SqlUtil.ReadStringValue(reader, "DefaultValue", false);

				var fieldSize = SqlUtil.ReadNullableIntValue(reader, "FieldSize");

				var minValue = SqlUtil.ReadStringValue(reader, "MinValue", false);

				var maxValue = SqlUtil.ReadStringValue(reader, "MaxValue", false);

				var cssClass = SqlUtil.ReadStringValue(reader, "CssClass", false);

				var smallCssClass = SqlUtil.ReadStringValue(reader, "SmallCssClass", false);

				var mediumCssClass = SqlUtil.ReadStringValue(reader, "MediumCssClass", false);

				var largeCssClass = SqlUtil.ReadStringValue(reader, "LargeCssClass", false);

				var extraLargeCssClass = SqlUtil.ReadStringValue(reader, "ExtraLargeCssClass", false);

				var executableExpression = SqlUtil.ReadStringValue(reader, "ExecutableExpression");

				var executableUdf = SqlUtil.ReadStringValue(reader, "ExecutableUserDefinedFunctions");

				var variable = new VariableExtImpl(variableIdentity,
				                               variableId,
				                               variableGroupId,
				                               categoryId,
				                               varType,
				                               requiredType,
				                               displayOrder,
				                               variableName,
				                               description,
				                               dataExportName,
				                               dataEntryPrompt,
				                               answerControlSuffix,
				                               help,
				                               hint,
				                               instructions,
				                               inputMask,
				                               placeholderText,
				                               isActive,
				                               isExportable,
				                               allowDoubleDataEntry,
				                               includeMissingValuesForExpressions,
				                               includeInMatrix,
				                               matrixFormat,
				                               pageBreakBefore,
				                               pageBreakAfter,
				                               defaultValue,
				                               fieldSize,
				                               minValue,
				                               maxValue,
				                               cssClass,
				                               smallCssClass,
				                               mediumCssClass,
				                               largeCssClass,
				                               extraLargeCssClass);

				// Only numeric calculation variables have an expression built for them. For other
				// types the expression columns are read and then dropped.
				if (varType == VariableType.NumericCalculation)
				{
					variable.VariableExpression = VariableExpression.CreateFromExecutableExpression(placeholder, executableExpression, executableUdf, false);
				}

				// Variables are keyed by VariableId. A duplicate id throws an ArgumentException.
				variables.Add(variable.VariableId, variable);
			}
		}
		#endregion

		#region ReadVariableGroupData

		/// <summary>
		/// Reads the data for the variablegroup.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="variableGroups">The data structure to place variableGroups from the SQLDataReader.</param>
		private static void ReadVariableGroupData(SqlDataReader reader, IDictionary<int, VariableGroupExtImpl> variableGroups)
		{
			IDictionary<string, IVariable> placeholder = new Dictionary<string, IVariable>(0);
			while (reader.Read())
			{
				var variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");

				var variableGroupIdentity = (Identity) SqlUtil.ReadIntValue(reader, "VariableGroupIdentity");

				var variableGroupName = SqlUtil.ReadStringValue(reader, "VariableGroupName", false);

				var categoryId = (VariableGroupCategory) SqlUtil.ReadIntValue(reader, "CategoryId");

				var displayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");

				var isActive = SqlUtil.ReadBit(reader, "IsActive");

				// The expression columns are read with the true flag. A null ExecutableExpression
				// means the group has no consolidated expression.
				var executableExpression = SqlUtil.ReadStringValue(reader, "ExecutableExpression", true);

				var executableUdf = SqlUtil.ReadStringValue(reader, "ExecutableUserDefinedFunctions", true);

				// Description is always set to an empty string here, because the result set does
				// not supply one.
				var vg = new VariableGroupExtImpl(variableGroupId, variableGroupIdentity, variableGroupName, "", categoryId, displayOrder, isActive);

				if (executableExpression != null)
				{
					vg.ConsolidatedVariableGroupExpression = VariableExpression.CreateFromExecutableExpression(placeholder, executableExpression, executableUdf, false);
				}

				variableGroups.Add(vg.VariableGroupId, vg);
			}
		}

		#endregion
	}
}
