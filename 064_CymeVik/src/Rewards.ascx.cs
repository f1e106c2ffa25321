/*
 * Edits a project's reward settings: points per dollar, a balance alert threshold and email, and
 * test and live Tango group and account ids. Validate runs the base checks, requires an integer
 * points-per-dollar and a test group id, then asks the reward service to check each test or live
 * id pair, but only when both ids of the pair are filled and one differs from what the project
 * holds. Save copies the text boxes onto the entity only when the page is valid. The two value
 * properties fall back to application-wide database settings when the project has no value of its
 * own.
 */
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Config;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Data.Core;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Security;

public class Projects_Controls_Rewards : UpdateEntityUserControl<Project>
{
	#region Private Members

	/// <summary>
	/// Cache for HasPermission; null means the permission check has not run yet, so it runs at most
	/// once per control instance.
	/// </summary>
	private bool? _hasPermission;

	#endregion

	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox RewardPointsPerDollar;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TangoBalanceAlertThreshold;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TangoAlertEmailAddress;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TangoTestGroupId;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TangoTestAccountId;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TangoGroupId;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TangoAccountId;

	#region Event Handling

	/// <summary>
	/// The project's own value wins; otherwise the application setting is used. For example, a
	/// project value of null with a setting of 10 gives 10, and if both are missing the result is
	/// null.
	/// </summary>
	protected int? RewardPointsPerDollarValue
	{
		get
		{
			return Entity.RewardPointsPerDollar ?? ApplicationContext.CymeVikDbSettings?.RewardPointsPerDollar;
		}
	}

	/// <summary>
	/// Unlike the ?? above, an empty string on the project also counts as unset, so "" falls back
	/// to the application setting.
	/// </summary>
	protected string TangoTestGroupIdValue
	{
		get
		{
			return !string.IsNullOrEmpty(Entity.TangoTestGroupId) ? Entity.TangoTestGroupId : ApplicationContext.CymeVikDbSettings?.TangoTestGroupId;
		}
	}

	protected bool HasPermission
	{
		get
		{
			if (!_hasPermission.HasValue)
			{
				_hasPermission = CymeVikPrincipal.Current.SecurityContext.HasPermissions(null, null, null, UserPermission.RewardsManagement);
			}
			return _hasPermission.Value;
		}
	}

	protected void Page_Load(object sender, EventArgs e)
	{
	}

	#endregion

	#region IUpdateControl Members

	public override void Save()
	{
		// When any validator on the page has failed, nothing is written and the entity keeps its
		// previous values.
		if (!Page.IsValid)
		{
			return;
		}

		var project = Entity;

		project.RewardPointsPerDollar = RewardPointsPerDollar.Text.ToNullableInt();
		project.TangoAlertEmailAddress = TangoAlertEmailAddress.Text;
		// The threshold is not checked in Validate, so it holds whatever ToNullableInt returns for
		// the typed text.
		project.TangoBalanceAlertThreshold = TangoBalanceAlertThreshold.Text.ToNullableInt();
		// Id and email fields are copied exactly as typed, including empty strings.
		project.TangoTestAccountId = TangoTestAccountId.Text;
		project.TangoTestGroupId = TangoTestGroupId.Text;
		project.TangoAccountId = TangoAccountId.Text;
		project.TangoGroupId = TangoGroupId.Text;
	}

	public override bool Validate()
	{
		// The base checks run first, and a failure there stops before the reward service is ever
		// called.
		if (!base.Validate())
		{
			return false;
		}

		// Each failure adds a FailedValidation to the page and returns at once, so these checks
		// report at most one message per call.
		if (string.IsNullOrEmpty(RewardPointsPerDollar.Text))
		{
			Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation("FieldCannotBeNull", "Reward Points Per Dollar"));
			return false;
		}

		// Text such as "abc" yields no value and is reported as InvalidValue together with the raw
		// text.
		var pointsPerDollar = RewardPointsPerDollar.Text.ToNullableInt();
		if (!pointsPerDollar.HasValue)
		{
			Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation("InvalidValue", "Reward Points Per Dollar", RewardPointsPerDollar.Text));
			return false;
		}

		// The test group id is required, while the live ids may be left empty.
		if (string.IsNullOrEmpty(TangoTestGroupId.Text))
		{
			Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation("FieldCannotBeNull", "Tango Test Group ID"));
			return false;
		}
		
		// A pair is sent to the service only when both of its ids are filled; if either is empty,
		// that pair is skipped entirely.
		var validateTest = !string.IsNullOrEmpty(TangoTestAccountId.Text) && !string.IsNullOrEmpty(TangoTestGroupId.Text);
		var validateLive = !string.IsNullOrEmpty(TangoAccountId.Text) && !string.IsNullOrEmpty(TangoGroupId.Text);

		var project = Entity;
		// The comparison uses the entity's stored ids, which Save has not yet overwritten, so
		// unchanged ids cause no service call. The test pair is checked before the live pair, and
		// a test failure means the live pair is not checked.
		if (validateTest && HasTestValueChanged(project) && !TangoPropertiesValid(TangoTestGroupId.Text, TangoTestAccountId.Text, false))
		{
			return false;
		}
		if (validateLive && HasProductionValueChanged(project) && !TangoPropertiesValid(TangoGroupId.Text, TangoAccountId.Text, true))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Only an InvalidParameterValue error fails validation; a null result or any other error
	/// counts as valid. The property name is prefixed for the message, so a name such as "Account
	/// Id" becomes "Tango Account Id" in production and "Tango Test Account Id" otherwise.
	/// </summary>
	private bool TangoPropertiesValid(string groupId, string accountId, bool inProduction)
	{
		var tangoError = ServiceLocator<IRewardServices>.Instance.ValidateTangoProjectProperties(groupId, accountId, inProduction);
		if (tangoError == null)
		{
			return true;
		}

		if (tangoError.ErrorDefinition == ErrorDefinition.General.InvalidParameterValue)
		{
			var value = tangoError.Parameters[ErrorParameterKey.Value];
			var name = tangoError.Parameters[ErrorParameterKey.PropertyName];
			name = inProduction ? "Tango " + name : "Tango Test " + name;
			Page.Validators.Add(new FailedValidation("InvalidValue", name, value));
			return false;
		}
		return true;
	}

	/// <summary>
	/// This is a plain string comparison, so null on the entity against an empty text box counts as
	/// a change.
	/// </summary>
	private bool HasProductionValueChanged(Project project)
	{
		return project.TangoAccountId != TangoAccountId.Text ||
			   project.TangoGroupId != TangoGroupId.Text;
	}

	private bool HasTestValueChanged(Project project)
	{
		return project.TangoTestAccountId != TangoTestAccountId.Text ||
			   project.TangoTestGroupId != TangoTestGroupId.Text;
	}

	#endregion
}
