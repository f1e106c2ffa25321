public partial class Projects_SelectMedications
{
    protected global::Medications_Controls_Selector Selector;
}
