/*
 * Renders one card for a policy entry with two text inputs, a main policy number and an optional
 * extra one, plus an optional delete button. Each keystroke runs ValidatePolisNummerOnInput, which
 * sets a per-field error flag and reports through ValidEntriesCallback whether the entry is
 * currently valid. The typed value itself is written to the bound PolisViewModel only on the
 * change event. Delete requests go up through DeleteCallback with the entry's Id and a fixed
 * endpoint constant, so the parent does the removal. State() pulls a flag for this entry from the
 * shared StateContainer, keyed by the entry's Id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Dalratro.Aanvullend.Helpers;
using Dalratro.Aanvullend.Models;
using Dalratro.Aanvullend.Services;
using Dalratro.Shared;

namespace Dalratro.Aanvullend.Pages.Stappen
{
    [Route("/polisnummervragen")]
    public class PolisNummerVragen : ComponentBase
    {
        [Inject] private StateContainer StateContainer { get; set; }
        [Inject] private ApiService ApiService { get; set; }
        /// <summary>
        /// Defaults to a new model when the parent supplies none; the render tree, State and Delete
        /// all read Id and the two number fields from it.
        /// </summary>
        [Parameter] public PolisViewModel? Polisnummer { get; set; } = new PolisViewModel();
        /// <summary>
        /// Receives true when the field just validated has no disallowed characters and neither
        /// field's error flag is set, false otherwise.
        /// </summary>
        [Parameter] public EventCallback<bool> ValidEntriesCallback { get; set; }
        /// <summary>
        /// Carries the entry Id and the delete endpoint to the parent, which decides what deleting
        /// means.
        /// </summary>
        [Parameter] public EventCallback<(int Id, string Endpoint)> DeleteCallback { get; set; }
        [Parameter] public bool HideDeleteButton { get; set; }

        /// <summary>
        /// Set only by State(), and only ever to true; nothing in this class clears it again.
        /// </summary>
        public bool showErrorSelectMaatschappij = false;
        /// <summary>
        /// Error flags, one per input; each shows the red hint under its own field, and both feed
        /// the validity result reported to the parent.
        /// </summary>
        private bool showErrorPolisNumber = false;
        private bool showErrorPolisNumberExtra = false;
        /// <summary>
        /// Passed unchanged with every delete request.
        /// </summary>
        private string Endpoint = DefaultConstants.DELETE_ENDPOINT_DELETE_RELATIE_POLIS;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diffing can match frames between
            // renders; keep each number tied to its source position when editing.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mt-2 mb-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-header");
            builder.AddMarkupContent(6, "\r\n            Polisgegevens\r\n");
            // The delete button is left out of the tree entirely, not merely hidden, when the
            // parent sets HideDeleteButton.
            if (!HideDeleteButton)
            {
                builder.OpenElement(7, "button");
                builder.AddAttribute(8, "type", "button");
                builder.AddAttribute(9, "class", "main-danger-button float-end");
                // The lambda reads Polisnummer.Id at click time, so it uses whatever model is
                // bound at that moment.
                builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(Polisnummer.Id, Endpoint)));
                builder.AddContent(11, "Verwijderen");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "card-body");
            builder.AddAttribute(15, "id", Polisnummer.Id);

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "mb-3 col-12");
            builder.AddMarkupContent(18, "<label for=\"inputPolisnummer\" class=\"form-label\">Polisnummer</label>");
            builder.OpenElement(19, "input");
            builder.AddAttribute(20, "placeholder", "Polisnummer");
            builder.AddAttribute(21, "type", "text");
            builder.AddAttribute(22, "class", "form-control");
            // Inline JavaScript cancels a key press whose key text does not match the pattern;
            // named keys such as Backspace or ArrowLeft pass because they consist only of letters.
            // Text that arrives without a keydown, such as pasted text, is checked only by the
            // oninput handler.
            builder.AddAttribute(23, "onkeydown", "return /^[a-zA-Z0-9 . -]*$/.test(event.key)");
            builder.AddAttribute(24, "id", "inputPolisnummer");
            builder.AddAttribute(25, "aria-describedby", "polisnummer");
            // oninput validates on every keystroke but does not store the value; storing happens
            // in the onchange binder below.
            builder.AddAttribute(26, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, args => ValidatePolisNummerOnInput(args, "polisnummer")));
            builder.AddAttribute(27, "value", BindConverter.FormatValue(Polisnummer.Polisnummer));
            // CreateBinder writes the text into the model when the browser fires change, and
            // SetUpdatesAttributeName tells the renderer that this handler updates the value
            // attribute, so the DOM value stays in sync.
            builder.AddAttribute(28, "onchange", EventCallback.Factory.CreateBinder(this, value => Polisnummer.Polisnummer = value, Polisnummer.Polisnummer));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(30, "<div id=\"polisnummer\" class=\"form-text\">Vul hier één polisnummer in. Via de knop '+ meer polissen toevoegen' kun je meerdere polisnummers toevoegen. In plaats van polisnummer staat er ook wel certificaatnummer, contractnummer of overeenkomstnummer.</div>");
            if (showErrorPolisNumber)
            {
                builder.AddMarkupContent(31, "<div id=\"polisnummerError\" class=\"form-text alert-danger\">U mag alleen letters, cijfers 0 t/m 9 en een - invullen</div>");
            }
            builder.CloseElement();

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "mb-3 col-12");
            builder.AddMarkupContent(35, "<label for=\"inputPolisnummerExtra\" class=\"form-label\">Polisnummer extra</label>");
            builder.OpenElement(36, "input");
            builder.AddAttribute(37, "placeholder", "Vul hier eventueel uw extra polisnummer in");
            builder.AddAttribute(38, "type", "text");
            builder.AddAttribute(39, "class", "form-control");
            builder.AddAttribute(40, "onkeydown", "return /^[a-zA-Z0-9 . -]*$/.test(event.key)");
            builder.AddAttribute(41, "id", "inputPolisnummerExtra");
            builder.AddAttribute(42, "aria-describedby", "polisnummerExtra");
            // Same pattern as the first field, tagged polisnummerextra so that validation sets or
            // clears the other flag.
            builder.AddAttribute(43, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, args => ValidatePolisNummerOnInput(args, "polisnummerextra")));
            builder.AddAttribute(44, "value", BindConverter.FormatValue(Polisnummer.PolisnummerExtra));
            builder.AddAttribute(45, "onchange", EventCallback.Factory.CreateBinder(this, value => Polisnummer.PolisnummerExtra = value, Polisnummer.PolisnummerExtra));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(47, "<div id=\"polisnummerExtra\" class=\"form-text\">Vul hier uw extra polisnummer in</div>");
            if (showErrorPolisNumberExtra)
            {
                builder.AddMarkupContent(48, "<div id=\"polisnummerExtraError\" class=\"form-text alert-danger\">U mag alleen letters, cijfers 0 t/m 9 en een - invullen</div>");
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            StateHasChanged();
        }
        public void State()
        {
            // Reads the entry-specific key from the shared tunnel, for example
            // showErrorMaatschappij_5 for Id 5; a missing key leaves result null and nothing
            // changes.
            StateContainer.ObjectTunnel.TryGetValue($"showErrorMaatschappij_{Polisnummer.Id}", out var result);
            if (result is not null)
            {
                // Only a true value is copied, so a stored false never clears a flag already
                // raised; the cast throws if the stored object is not a bool.
                if ((bool)result)
                {
                    showErrorSelectMaatschappij = (bool)result;
                }
            }
            StateHasChanged();

        }
        private async Task ValidatePolisNummerOnInput(ChangeEventArgs e, string type)
        {
            // A null value is treated as empty text.
            string value = e.Value?.ToString() ?? "";
            bool check = true;
            // An empty field counts as clean for its own flag, which is cleared, but the result is
            // still false if the other field's flag remains set.
            if (value.Length == 0)
            {
                if (type == "polisnummer")
                {
                    showErrorPolisNumber = false;
                }
                if (type == "polisnummerextra")
                {
                    showErrorPolisNumberExtra = false;
                }
                if (showErrorPolisNumber || showErrorPolisNumberExtra)
                {
                    check = false;
                }
            }
            // Allowed characters are digits, letters (char.IsLetter also accepts non-ASCII
            // letters), '-' and '.'; anything else, including a space, sets the field's flag and
            // stops the scan. Example: 'AB-12.3' passes, while 'AB 12' fails at the space.
            foreach (char c in value)
            {
                if (!char.IsDigit(c) && c != '-' && !char.IsLetter(c) && c != '.')
                {
                    if (type == "polisnummer")
                    {
                        showErrorPolisNumber = true;
                    }
                    if (type == "polisnummerextra")
                    {
                        showErrorPolisNumberExtra = true;
                    }
                    check = false;
                    break; // exit the loop as soon as an invalid character is found
                }
                // For each valid character the field's flag is cleared again, and the result turns
                // false if the other field is still flagged, so the entry reports valid only when
                // both flags are clear.
                if (type == "polisnummer")
                {
                    showErrorPolisNumber = false;
                }
                if (type == "polisnummerextra")
                {
                    showErrorPolisNumberExtra = false;
                }
                if (showErrorPolisNumber || showErrorPolisNumberExtra)
                {
                    check = false;
                }

            }
            // Every path reaches this call, so the parent gets the outcome even for an empty
            // field; the re-render then shows or hides the hint.
            await ValidEntriesCallback.InvokeAsync(check);
            StateHasChanged();
        }
        /// <summary>
        /// Only forwards to the parent; this component removes nothing itself.
        /// </summary>
        private async Task Delete(int id, string endpoint)
        {
            await DeleteCallback.InvokeAsync((id, endpoint));
        }
    }
}
