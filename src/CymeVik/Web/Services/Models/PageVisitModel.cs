/*
 * Maps a user's page visit between the `PageVisit` business object and the web model. The
 * constructor copies every field from a visit. `ToBusinessObject` rebuilds a visit for a given
 * user and customer, and keeps the model's visit date only when not inserting. `Id1` through `Id4`
 * are copied unchanged in both directions.
 */
using System;
using CymeVik.Business.Users;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
  public class PageVisitModel
  {
    #region Public Properties

    public DateTime? VisitDate { get; set; }
    public Page Page { get; set; }
    public bool Visible { get; set; }
    public int? ProjectId { get; set; }

    public int? Id1 { get; set; }
    public int? Id2 { get; set; }
    public int? Id3 { get; set; }
    public int? Id4 { get; set; }

    #endregion

    #region Constructors

    public PageVisitModel()
    {
    }

    public PageVisitModel(PageVisit pageVisit)
    {
      this.VisitDate = pageVisit.VisitDate;
      this.Page = pageVisit.Page;
      this.Visible = pageVisit.Visible;
      this.ProjectId = pageVisit.ProjectId;
      this.Id1 = pageVisit.Id1;
      this.Id2 = pageVisit.Id2;
      this.Id3 = pageVisit.Id3;
      this.Id4 = pageVisit.Id4;
    }

    #endregion

    #region Public Methods

    public PageVisit ToBusinessObject(int userId, int customerId, bool insert)
    {
      // The user and customer ids come from the caller rather than the model, which holds neither.
      PageVisit pageVisit = new PageVisit(userId, this.Page, customerId);

      // On insert the model's date is not copied, so the visit keeps whatever date the `PageVisit`
      // constructor gives it; on update the posted date, even a null one, replaces it.
      if (!insert)
      {
        pageVisit.VisitDate = this.VisitDate;
      }
      pageVisit.Visible = this.Visible;
      pageVisit.ProjectId = this.ProjectId;
      pageVisit.Id1 = this.Id1;
      pageVisit.Id2 = this.Id2;
      pageVisit.Id3 = this.Id3;
      pageVisit.Id4 = this.Id4;
      
      return pageVisit;
    }

    #endregion
  }
}
