/*
 * Static helpers for TextBox Validating handlers: each checks the control's text, shows or clears
 * a message on the given ErrorProvider, and on failure sets e.Cancel to true so the caller's
 * validation is cancelled.
 */
using CymeVik.Common.Core.Utils;
using System.ComponentModel;
using System.Windows.Forms;

namespace CymeVik.Common.Core.UI
{
	/// <summary>
	/// Validation helpers for text box controls.
	/// </summary>
	public class ControlValidator
	{
    #region Constructors (1) 

    protected ControlValidator()
    {

    } 

    #endregion Constructors 

    #region Methods (4) 

    // Public Methods (4) 

    public static void RequiredInt(TextBox control,
      ErrorProvider errorProvider, CancelEventArgs e)
    {
      string error = "You must enter an integer.";
      try
      {
        // int.Parse throws on empty, non-numeric or out-of-range text, which lands in the catch
        // below.
        int.Parse(control.Text);
        errorProvider.SetError(control, "");
      }
      catch
      {
        errorProvider.SetError(control, error);
        e.Cancel = true;
      }
    }
    public static void RequiredIntMinimumValue(TextBox control, int minimumValue,
      ErrorProvider errorProvider, CancelEventArgs e)
    {
      // One message serves both failures: with minimumValue 5, text "abc" and text "3" both show
      // it.
      string error = "You must enter a value greater than or equal to " + minimumValue;
      try
      {
        int number = int.Parse(control.Text);
        if (number < minimumValue)
        {
          errorProvider.SetError(control, error);
          e.Cancel = true;
        }
        else
        {
          errorProvider.SetError(control, "");
        }
      }
      catch
      {
        errorProvider.SetError(control, error);
        e.Cancel = true;
      }
    }
    public static bool IsRequiredStringPresent(TextBox control,
      ErrorProvider provider)
    {
      // A new CancelEventArgs starts uncancelled, so the result is true unless RequiredString sets
      // Cancel.
      CancelEventArgs e = new CancelEventArgs();
      ControlValidator.RequiredString(control, provider, e);
      return !e.Cancel;
    }

    public static void RequiredString(TextBox control,
      ErrorProvider provider, CancelEventArgs e)
    {

      // Only a zero-length value fails; text of spaces counts as present.
      if (control.Text.Length == 0)
      {
        provider.SetError(control, "You must enter a value.");
        e.Cancel = true;
      }
      else
      {
        provider.SetError(control, "");
      }
    } 

    #endregion Methods 
	}
}
