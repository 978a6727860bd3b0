/*
 * Wizard step component that registers itself with the cascaded Wizard when initialized and
 * renders its child content only while it is that Wizard's active step.
 */
using Microsoft.AspNetCore.Components;

namespace Dalratro.Aanvullend.Pages.Wizard
{
    public class WizardStep : ComponentBase
    {
        [CascadingParameter]
        protected internal Wizard Parent { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string Name { get; set; }

        protected override void OnInitialized()
        {
            // Needs the cascaded Parent; without an enclosing Wizard this throws on null.
            Parent.AddStep(this);
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (Parent.ActiveStep == this)
            { 
                __builder.OpenElement(0, "div");
                // Inside this branch the check is always true, so "active" is always added.
                __builder.AddAttribute(1, "class", "tab-pane fade show " + (Parent.ActiveStep == this ? "active" : ""));
                // The id is the StepsIndex result plus one, so an index of 0 gives "step-1".
                __builder.AddAttribute(2, "id", "step-" + (Parent.StepsIndex(this) + 1).ToString());
                __builder.AddContent(3, ChildContent);
                __builder.CloseElement();
            }
        }

    }
}
