/*
 * Basic overlay that also carries an optional OnVisible action set by callers.
 */
using System;


namespace VelroZa.Core.ViewModels
{
    internal class InformationOverlayViewModel : BasicOverlayViewModel
    {
        public Action OnVisible { get; set; }

        public InformationOverlayViewModel(string markdown) : base(markdown)
        {
        }
    }
}
