/*
 * InvokePage is a page to merge with an extra OriginalPath. InvokePageBuilder is the factory used
 * during page processing, and it stamps each new page with a fixed invocation id when it was given
 * one.
 */
using System.Windows.Media.Imaging;
using BrewerUI.MergeSplit;
using SimpleJSON;

namespace BrewerUI.ConcurrentInvoke
{
    public class InvokePage : PageToMerge
    {
        public InvokePage(string Path, BitmapSource Preview = null, System.Guid CustomId = default) : base(Path, Preview, CustomId)
        {
            // Since the page structure already exists, nothing really to do in the constructor.
        }

        public string OriginalPath { get; set; }
	}

	internal class InvokePageBuilder : PageToMergeCreator
	{
		System.Guid Id;

		public InvokePageBuilder()
        {
        }

		public InvokePageBuilder(System.Guid Id)
		{
			this.Id = Id;
		}

		public override PageToMerge Build(string Path, BitmapSource Preview = null, System.Guid CustomId = default)
		{
			// A builder made with the parameterless constructor has no id of its own, so the
			// caller's CustomId is used.
			var IdToUse = Id.Equals(default(System.Guid)) ? CustomId : Id;
			
			return new InvokePage(Path, Preview, IdToUse);
		}
	}
}
