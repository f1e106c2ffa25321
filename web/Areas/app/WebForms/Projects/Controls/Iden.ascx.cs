/*
 * Only declares eight protected input fields, seven CheckBoxes and one TextBox; the class has no
 * methods or logic.
 */
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;

public class Projects_Controls_Iden
{
    protected CheckBox IsReferenceIdExportAllowed;
    protected CheckBox UseProjectSpecificId;
    protected CheckBox IsProjectSpecificIdExportAllowed;
    protected CheckBox IsSubjectNameShown;
    protected CheckBox IsSubjectNameExportAllowed;
    protected TextBox ProjectSubjectIdTemplate;
    protected CheckBox IsProjectSpecificIdEditAllowed;
    protected CheckBox IsSubjectSequenceBySite;
}
