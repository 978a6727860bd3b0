/*
 * The phone field of the sending step. On each keystroke it writes the value into the
 * TelefoonNummersViewModel it was given, shows a required message while the value is empty, and
 * reports through ValidEntriesCallback whether the entry is valid. A markup text supplied by the
 * caller is shown below the field.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Dalratro.Shared;

namespace Dalratro.Aanvullend.Pages.Stappen
{
    public class VersturenGegevens : ComponentBase
    {
        [Parameter]
        public TelefoonNummersViewModel TelefoonNummers { get; set; }

        [Parameter]
        public MarkupString TekstOnder { get; set; }

        [Parameter]
        public EventCallback<bool> ValidEntriesCallback { get; set; }

        /// <summary>
        /// Starts false, so the message appears only after an input event leaves the field empty.
        /// Because it is public, it can also be set from outside.
        /// </summary>
        public bool showTelefoonnummerIsVerplicht = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3 col-12");
            builder.AddMarkupContent(2, "<label for=\"telefoonnummer\" class=\"form-label control-label\">Telefoonnummer <span style=\"color:red;\">*</span></label>");
            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "placeholder", "Telefoonnummer");
            builder.AddAttribute(5, "type", "tel");
            builder.AddAttribute(6, "class", "form-control");
            builder.AddAttribute(7, "id", "telefoonnummer");
            builder.AddAttribute(8, "value", BindConverter.FormatValue(TelefoonNummers.Telefoonnummer));
            // Uses oninput rather than onchange, so validity is reported on every keystroke
            // instead of when the field loses focus.
            builder.AddAttribute(9, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidateTelefoonnummerOnInput));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            if (showTelefoonnummerIsVerplicht)
            {
                builder.AddMarkupContent(10, "<div id=\"telefoonnummerError\" class=\"form-text alert-danger\">Telefoonnummer is verplicht.</div>");
            }
            builder.CloseElement();

            builder.OpenElement(11, "p");
            builder.AddContent(12, TekstOnder);
            builder.CloseElement();
        }

        private async Task ValidateTelefoonnummerOnInput(ChangeEventArgs e)
        {
            // A null event value becomes an empty string and so counts as missing. Example: typing
            // one digit reports true; deleting it shows the message and reports false.
            TelefoonNummers.Telefoonnummer = e.Value?.ToString() ?? "";
            showTelefoonnummerIsVerplicht = string.IsNullOrEmpty(TelefoonNummers.Telefoonnummer);
            await ValidEntriesCallback.InvokeAsync(!showTelefoonnummerIsVerplicht);
        }
    }
}
