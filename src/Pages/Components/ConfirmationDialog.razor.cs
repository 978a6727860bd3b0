/*
 * Turns InformationDialog into a question: the footer gets two buttons, which report true and
 * false through ConfirmedChanged.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace Dalratro.Aanvullend.Pages.Components
{
    public class ConfirmationDialog : InformationDialog
    {
        protected override void BuildButtons(RenderTreeBuilder builder)
        {
            BuildButton(builder, "Ja", true);
            BuildButton(builder, "Nee", false);
        }
    }
}
