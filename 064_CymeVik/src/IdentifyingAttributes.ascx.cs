/*
 * Lets a user edit a subject's reference ID and, where allowed, its first name, middle initial and
 * last name. ReferenceIdValue gives the reference ID text to show. For a new subject whose
 * customer can auto-generate IDs, that text is a placeholder, and Save turns the placeholder back
 * into null. Validate rejects a changed reference ID that already exists for the customer before
 * calling the base validation. ShowNameFields is worked out once per control instance and kept in
 * a nullable field, and Save copies the name fields only when it is true.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using Enums=CymeVik.Business.Config.Enums;

public partial class Subjects_Controls_IdentifyingAttributes
   : UpdateEntityUserControl<Subject>
   {
   /// <summary>
   /// Placeholder shown instead of a real reference ID; Save maps this exact text back to null.
   /// </summary>
   private const string GeneratedText = "Generated";
   
   protected bool IsInsert
      {
      get
         {
         // A subject counts as new when its ID does not identify a persisted entity.
         return !EntityIdManager.IsIdForPersistedEntity(Entity.SubjectId);
         }
      }

   protected string ReferenceIdValue
      {
      get
         {
         if (!IsInsert)
            {
            return Entity.ReferenceId;
            }
         // Customers that cannot auto-generate IDs see the entity's own reference ID even on
         // insert.
         if (!CymeVikPrincipal.Current.Session.Customer.CanAutoGenerateReferenceId)
            {
            return Entity.ReferenceId;
            }

         return GeneratedText;
         }
      }
   
   public override void Save()
      {
      Subject subject = Entity;
      // Case-sensitive match on the untrimmed text, while Validate trims before comparing.
      subject.ReferenceId = ReferenceId.Text == GeneratedText ? null : ReferenceId.Text;

      // When the name fields are hidden, the entity keeps its existing name values.
      if (!ShowNameFields)
         {
         return;
         }

      subject.FirstName = FirstName.Text;
      subject.MiddleInitial = MiddleInitial.Text;
      subject.LastName = LastName.Text;
      }

   public override bool Validate()
      {
      bool isValid = true;         

      string newReferenceId = ReferenceId.Text.Trim();

      CymeVikPrincipal currentUser = CymeVikPrincipal.Current;
      // The duplicate lookup runs only for customers without auto-generation, and only when the
      // trimmed text differs, ignoring case, from both the current and the original ID; retyping
      // "AB-1" as "ab-1" skips the lookup.
      if (!currentUser.Session.Customer.CanAutoGenerateReferenceId 
         && !StringUtils.IsEqualIgnoreCase(Entity.ReferenceId, newReferenceId)
         && !StringUtils.IsEqualIgnoreCase(Entity.OriginalReferenceId, newReferenceId)
         && Entity.OriginalReferenceId != newReferenceId // do this check because Entity.OriginalReferenceId MAY be null
         && SubjectManager.DoesReferenceIdExist(CustomerId, newReferenceId))
         {
         // Registers a failed validator keyed "DuplicateReferenceId", with the rejected ID as its
         // argument.
         Page.Validators.Add(new FailedValidation("DuplicateReferenceId", new object[] { newReferenceId }));
         isValid = false;
         }

      // Returning early means base validation never runs when a duplicate was found.
      if (!isValid)
         {
         return false;
         }
      return base.Validate();
      }
  
   protected bool ShowNameFields
      {
      get
         {
         if(_showNameFields.HasValue)
            {
            return _showNameFields.Value;
            }
         // Set to false before the checks so the early return below yields a cached false.
         _showNameFields = false;
         
         CymeVikPrincipal user = CymeVikPrincipal.Current;
         // This customer setting hides the name fields no matter which projects the user can
         // reach.
         if (CustomerCache.GetValue(user.Session.CustomerId).HideInaccessibleUniversalVariables)
            {
            return _showNameFields.Value;
            }
         
         // Projects for this customer that the user reaches through the two listed data
         // permissions.
         var projects =
            ProjectValueCache.GetValueList(
               user.SecurityContext.GetProjectIds(CustomerId, UserPermission.AccessViewData, UserPermission.AccessUpdateData));

         foreach (CymeVik.Core.Value.ProjectValue project in projects)
            {
            // One project that shows subject names is enough to show the fields.
            if (project.IsSubjectNameShown)
               {
               _showNameFields = true;
               break;
               }
            }

         return _showNameFields.Value;
         }
      }

   /// <summary>
   /// Null means the value has not been computed yet for this control instance.
   /// </summary>
   private bool? _showNameFields;      
   }
