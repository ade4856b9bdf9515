using VelroZa.Core.Data;
using VelroZa.Services;
using MvvmCross;
using System.Text;

namespace VelroZa.Core.ViewModels
{
    internal class AboutViewModel : DialogMarkdownViewModelBase
    {
        private string fullAppName;

        public string FullAppName 
        { 
            get
            {
                return fullAppName;
            }
            set
            {
                fullAppName = value;
            }
        }

        public AboutViewModel() : base(GetMarkdown())
        {
            FullAppName = GetFullAppName();
        }

        private static string GetFullAppName()
        {
            var manifestService = Mvx.IoCProvider.Resolve<IManifestService>();
            // Two spaces separate name and version, so a name of Foo with version 2.1 gives "Foo
            // v2.1".
            return manifestService.GetAppName() + "  v" + manifestService.GetAppVersion();
        }

        private static string GetMarkdown()
        {
            var markdownBuilder = new StringBuilder();

            markdownBuilder.AppendLine("# " + GetFullAppName() + " #");
            markdownBuilder.AppendLine("##### " + StringResources.Values["About.Support.CopyRightNotice"] + " #####");
            markdownBuilder.AppendLine();
            markdownBuilder.AppendLine(StringResources.Values["About.Story"]);

            return markdownBuilder.ToString();
        }
    }
}
