/*
 * Defines a fixed set of export version values, each holding its version text, with CurrentVersion
 * marking the newest one. The constructor is private, so the static fields here are the only
 * instances that can exist. The class does not override equality, so two instances compare equal
 * only when they are the same object, and the version text is never parsed or ordered.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// Code elsewhere uses one of the static instances below; no new values can be created outside
    /// this class.
    /// </summary>
    public sealed class RawExportVersion
    {
        /// <summary>
        /// The version text has three dot-separated parts with the last part zero-padded to three
        /// digits, for example "3.7.021".
        /// </summary>
        public string VersionAsString;

        /// <summary>
        /// Being private, this constructor limits the set of versions to the static fields declared
        /// in this class.
        /// </summary>
        private RawExportVersion(string versionAsString)
        {
            VersionAsString = versionAsString;
        }

        /// <summary>
        /// Field names drop the zero padding of the last part: V341 holds "3.4.001" and V3710 holds
        /// "3.7.010".
        /// </summary>
        public static readonly RawExportVersion V341 = new RawExportVersion("3.4.001");
        public static readonly RawExportVersion V342 = new RawExportVersion("3.4.002");
        public static readonly RawExportVersion V343 = new RawExportVersion("3.4.003");
        public static readonly RawExportVersion V344 = new RawExportVersion("3.4.004");
        public static readonly RawExportVersion V345 = new RawExportVersion("3.4.005");
        public static readonly RawExportVersion V346 = new RawExportVersion("3.4.006");
        public static readonly RawExportVersion V347 = new RawExportVersion("3.4.007");
        public static readonly RawExportVersion V348 = new RawExportVersion("3.4.008");
        public static readonly RawExportVersion V349 = new RawExportVersion("3.4.009");
        public static readonly RawExportVersion V351 = new RawExportVersion("3.5.001");
        public static readonly RawExportVersion V352 = new RawExportVersion("3.5.002");
        public static readonly RawExportVersion V353 = new RawExportVersion("3.5.003");
        public static readonly RawExportVersion V361 = new RawExportVersion("3.6.001");
        public static readonly RawExportVersion V362 = new RawExportVersion("3.6.002");
        public static readonly RawExportVersion V363 = new RawExportVersion("3.6.003");
        public static readonly RawExportVersion V364 = new RawExportVersion("3.6.004");
        public static readonly RawExportVersion V365 = new RawExportVersion("3.6.005");
        public static readonly RawExportVersion V366 = new RawExportVersion("3.6.006");
        public static readonly RawExportVersion V367 = new RawExportVersion("3.6.007");
        /// <summary>
        /// The list jumps from 3.6.007 to 3.7.004, so there are no instances for 3.7.001 to
        /// 3.7.003.
        /// </summary>
        public static readonly RawExportVersion V374 = new RawExportVersion("3.7.004");
        public static readonly RawExportVersion V375 = new RawExportVersion("3.7.005");
        public static readonly RawExportVersion V376 = new RawExportVersion("3.7.006");
        public static readonly RawExportVersion V377 = new RawExportVersion("3.7.007");
        public static readonly RawExportVersion V378 = new RawExportVersion("3.7.008");
        public static readonly RawExportVersion V379 = new RawExportVersion("3.7.009");
        public static readonly RawExportVersion V3710 = new RawExportVersion("3.7.010");
        public static readonly RawExportVersion V3711 = new RawExportVersion("3.7.011");
        public static readonly RawExportVersion V3712 = new RawExportVersion("3.7.012");
        public static readonly RawExportVersion V3713 = new RawExportVersion("3.7.013");
        public static readonly RawExportVersion V3714 = new RawExportVersion("3.7.014");
        public static readonly RawExportVersion V3715 = new RawExportVersion("3.7.015");
        public static readonly RawExportVersion V3716 = new RawExportVersion("3.7.016");
        public static readonly RawExportVersion V3717 = new RawExportVersion("3.7.017");
        public static readonly RawExportVersion V3718 = new RawExportVersion("3.7.018");
        public static readonly RawExportVersion V3719 = new RawExportVersion("3.7.019");
        public static readonly RawExportVersion V3720 = new RawExportVersion("3.7.020");
        public static readonly RawExportVersion V3721 = new RawExportVersion("3.7.021");
        /// <summary>
        /// Static fields are initialized in textual order, so V3721 must stay declared above this
        /// line; otherwise CurrentVersion would be initialized to null. CurrentVersion and V3721
        /// are the same object.
        /// </summary>
        public static readonly RawExportVersion CurrentVersion = V3721;
    }
}
