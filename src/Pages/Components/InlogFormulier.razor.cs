/*
 * Renders a login card with a number field and a text field, both bound to the InlogViewModel that
 * was passed in, and a button that reports whether both are filled. Typed values are written
 * straight into that shared model object, so whoever holds it sees them. The component only sends
 * a filled or not-filled verdict through formFilled and does no login itself.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Dalratro.Shared;

namespace Dalratro.Aanvullend.Pages.Components
{
    public class InlogFormulier : ComponentBase
    {
        /// <summary>
        /// Must be set before the first render, because BuildRenderTree reads its properties
        /// without a null check.
        /// </summary>
        [Parameter]
        public InlogViewModel inlogFormulier { get; set; }

        [Parameter]
        public EventCallback<bool> formFilled { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container mt-5 mb-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card");
            builder.AddMarkupContent(4, "<div class=\"card-header\">Inloggen</div>");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "card-body");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "mb-3 col-12");
            builder.AddMarkupContent(9, "<label for=\"dossierNummer\" class=\"form-label control-label\">Dossiernummer</label>");
            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "placeholder", "Dossiernummer");
            builder.AddAttribute(12, "type", "number");
            builder.AddAttribute(13, "class", "form-control");
            builder.AddAttribute(14, "id", "dossierNummer");
            // A dossier number of 0 is shown as an empty field rather than "0", so 0 means not
            // entered. InvariantCulture keeps the formatting independent of the browser's culture.
            builder.AddAttribute(15, "value", BindConverter.FormatValue(inlogFormulier.DossierNummer == 0 ? (int?)null : inlogFormulier.DossierNummer, CultureInfo.InvariantCulture));
            // The binder parses the text as int? with invariant culture. An emptied field gives
            // null, which is stored as 0 and therefore counts as not filled again.
            builder.AddAttribute(16, "onchange", EventCallback.Factory.CreateBinder(this, (int? value) => inlogFormulier.DossierNummer = value ?? 0, (int?)inlogFormulier.DossierNummer, CultureInfo.InvariantCulture));
            // This marks onchange as the event that updates value, so the renderer keeps the
            // element's live value in step with the model.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "mb-3 col-12");
            builder.AddMarkupContent(19, "<label for=\"uniekeCode\" class=\"form-label control-label\">Unieke code</label>");
            builder.OpenElement(20, "input");
            builder.AddAttribute(21, "placeholder", "Unieke code");
            builder.AddAttribute(22, "type", "text");
            builder.AddAttribute(23, "class", "form-control");
            builder.AddAttribute(24, "id", "uniekeCode");
            builder.AddAttribute(25, "value", BindConverter.FormatValue(inlogFormulier.UniekeCode));
            // The text is stored as typed. Whitespace-only text counts as filled, because Inloggen
            // checks only for null or empty.
            builder.AddAttribute(26, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => inlogFormulier.UniekeCode = value, inlogFormulier.UniekeCode));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(27, "button");
            builder.AddAttribute(28, "type", "button");
            builder.AddAttribute(29, "class", "btn main-button col-sm-auto my-2");
            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Inloggen));
            builder.AddContent(31, "Inloggen");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private async Task Inloggen()
        {
            // Examples: dossier 1003 with an empty code gives false, dossier 0 with any code gives
            // false, and both set gives true. The code itself is not checked here.
            await formFilled.InvokeAsync(inlogFormulier.DossierNummer != 0 && !string.IsNullOrEmpty(inlogFormulier.UniekeCode));
        }
    }
}
