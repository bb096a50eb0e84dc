#pragma warning disable 1591

namespace MIMENIX.Droid {
	// Aapt generated file. Do not change.
	/// <include file="Resource.cs.xml" path="doc/member[@name='T:MIMENIX.Droid.Resource']/*" />
	public partial class Resource {
		/// <include file="Resource.cs.xml" path="doc/member[@name='T:MIMENIX.Droid.Resource.Style']/*" />
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
