public partial class Subjects_UpdateIdentity
{
    protected global::Subjects_Controls_IdentifyingAttributes Attributes;
}
