/*
 * Base for dialogs that show markdown text, which is set once in the constructor, plus a
 * right-to-left flag asked from the language selection service on every read.
 */
using VelroZa.Core.Services;
using MvvmCross;
using System;

namespace VelroZa.Core.ViewModels
{
    public class DialogMarkdownViewModelBase : DialogViewModelBase
    {
        private readonly Lazy<ILanguageSelectionService> languageSelectionService = new Lazy<ILanguageSelectionService>(() => Mvx.IoCProvider.Resolve<ILanguageSelectionService>());

        public DialogMarkdownViewModelBase(string markdown)
        {
            Markdown = markdown;
        }

        public bool WriteSelectedLanguageRightToLeft => languageSelectionService.Value.WriteSelectedLanguageRightToLeft();
        public string Markdown { get;  }
    }
}
