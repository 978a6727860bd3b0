/*
 * Renders one person's data as a card form by building the render tree by hand, and writes each
 * input straight back into the PersoonsGegevensViewModel that the parent passes in. Per-keystroke
 * handlers check the text, set local showError flags and report validity upward through
 * ValidEntriesCallback; the header button passes the person's Id and a delete endpoint to
 * DeleteCallback. Error visibility also comes from StateContainer.ObjectTunnel, read by keys of
 * the form "showError<Field>_<Id>": State copies those flags once at initialisation, and the
 * CheckError methods read them again on every render. IsReaal, IsCB, IsASR, IsAchmea, Overleden
 * and the chosen relation decide which optional sections appear.
 */
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Dalratro.Aanvullend.Helpers;
using Dalratro.Aanvullend.Models;
using Dalratro.Shared;

namespace Dalratro.Aanvullend.Pages.Stappen
{
    /// <summary>
    /// Parameters are supplied by the parent on every render; the inputs mutate the view model
    /// object in place, so the parent sees edits through the same reference without an extra
    /// callback.
    /// </summary>
    public class Persoonsgegevens : ComponentBase
    {
        /// <summary>
        /// Must be non-null: BuildRenderTree, State and every CheckError method read its Id without
        /// a null check, and the tunnel keys are built from that Id, so two cards with the same Id
        /// share error flags.
        /// </summary>
        [Parameter]
        public PersoonsGegevensViewModel PersoonsGegevens { get; set; }

        /// <summary>
        /// Enumerated on every render without a null check; an empty list renders only the
        /// "Selecteer geslacht" placeholder option.
        /// </summary>
        [Parameter]
        public List<string> ListGeslacht { get; set; }

        /// <summary>
        /// Receives the outcome of each input validator: false for a rejected character or a date
        /// outside the range, true otherwise. What the parent does with the value is up to the
        /// parent.
        /// </summary>
        [Parameter]
        public EventCallback<bool> ValidEntriesCallback { get; set; }
        /// <summary>
        /// Raised only by the header button, with the person's Id and the Endpoint field; this
        /// component performs no deletion itself.
        /// </summary>
        [Parameter]
        public EventCallback<(int personId, string endpoint)> DeleteCallback { get; set; }

        [Parameter]
        public bool HideDeleteButton { get; set; }

        /// <summary>
        /// Options for the relation select; enumerated only when IsCB is false, and must contain
        /// the exact text "Overig" for the free-text relation field to appear.
        /// </summary>
        [Parameter]
        public List<string> RelatieTotDeelnemer { get; set; }

        /// <summary>
        /// Only compared with "wpp" and "wp", which select the "uw" wording of the Overig label;
        /// any other value, null included, gets the "je" wording.
        /// </summary>
        [Parameter]
        public string Label { get; set; }

        /// <summary>
        /// Together with IsAchmea and IsReaal, makes the consent and e-mail section render, but
        /// only while the person is not marked as deceased.
        /// </summary>
        [Parameter]
        public bool IsASR { get; set; }

        [Parameter]
        public bool IsAchmea { get; set; }

        /// <summary>
        /// Also adds the optional policy number field.
        /// </summary>
        [Parameter]
        public bool IsReaal { get; set; }

        [Parameter]
        public bool IsNN { get; set; }

        /// <summary>
        /// Hides the relation select, shows the consent and e-mail section even for a deceased
        /// person, adds the assignment confirmation checkbox, and switches several help texts.
        /// </summary>
        [Parameter]
        public bool IsCB { get; set; }

        /// <summary>
        /// Supplies the Bezwaar and Opdrachtbevestiging texts; it must be set whenever the
        /// toestemming or opdracht tunnel flag can be true, because the CheckError methods
        /// dereference it.
        /// </summary>
        [Parameter]
        public Meldingen Meldingen { get; set; }

        /// <summary>
        /// Only read here: ObjectTunnel values are unboxed with (bool), so anything other than a
        /// bool stored under a "showError..._Id" key throws an InvalidCastException during render.
        /// </summary>
        [Inject]
        StateContainer StateContainer { get; set; }

        /// <summary>
        /// Local error flags. For geslacht, voorletters, achternaam and geboortedatum the render
        /// shows the error when either the tunnel flag or the local flag is true; tussenvoegsel
        /// uses only the local flag, and relation, consent, e-mail and assignment use only the
        /// tunnel result.
        /// </summary>
        public bool showErrorVoorletters = false;
        public bool showErrorGeslacht = false;
        public bool showErrorGeboorteDatum = false;
        public bool showErrorTussenVoegsel = false;
        public bool showErrorAchternaam = false;
        public bool showErrorRelatieTotDeelnemer = false;
        public bool showErrorToestemming = false;
        public bool showErrorEmailAdres = false;
        public bool showErrorPolisnummer = false;
        public bool showErrorOpdracht = false;

        /// <summary>
        /// Texts for the error divs. They are overwritten by whoever runs last: a validator sets
        /// the "alleen ..." text, but the CheckError call made during the following render replaces
        /// it with the "niet ingevuld" text whenever the tunnel flag is true.
        /// </summary>
        private string errorMessageVoorletters = "";
        private string errorMessageAchternaam = "";
        private string errorMessageRelatieTotDeelnemer = "";
        private string errorMessageEmailadres = "";
        private string errorMessageToestemming = "";
        private string errorMessagePolisnummer = "";
        private string errorMessageOpdracht = "";

        /// <summary>
        /// Sent with the Id through DeleteCallback, so the parent knows which delete endpoint
        /// applies to this card.
        /// </summary>
        string Endpoint = DefaultConstants.DELETE_ENDPOINT_DELETE_RELATIE_GEGEVENS;

        /// <summary>
        /// Sequence numbers are fixed per source position so the renderer can match frames between
        /// renders; each conditional block keeps its own numbers so it can appear or vanish without
        /// shifting the others, and every OpenElement or OpenComponent must be matched by a Close
        /// call.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The outer wrapper, the card and the card body stay open until the three CloseElement
            // calls at the end of the method.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mt-2 mb-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card");

            // Kop met verwijderknop
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-header");
            builder.AddMarkupContent(6, "\r\n            Persoonsgegevens\r\n");
            // The delete button is left out entirely, not just hidden, when HideDeleteButton is
            // true.
            if (!HideDeleteButton)
            {
                builder.OpenElement(7, "button");
                builder.AddAttribute(8, "type", "button");
                builder.AddAttribute(9, "class", "main-danger-button float-end");
                // The lambda reads PersoonsGegevens.Id when the button is clicked, not when the
                // card is rendered.
                builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(PersoonsGegevens.Id, Endpoint)));
                builder.AddContent(11, "Verwijderen");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n        ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "card-body");
            // The person's numeric Id becomes the element id, so each card on the page gets its
            // own id as long as the Ids differ.
            builder.AddAttribute(15, "id", PersoonsGegevens.Id);

            // Geslacht
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "mb-3 col-12");
            builder.AddMarkupContent(18, "<label for=\"geslacht\" class=\"form-label control-label\">Geslacht</label>\r\n                ");
            builder.OpenElement(19, "select");
            // The binder below runs on oninput and this validator on onchange; a select fires
            // input before change, so the model is already updated when the error flag is
            // recalculated.
            builder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidateGeslachtOnChange));
            builder.AddAttribute(21, "id", "geslacht");
            builder.AddAttribute(22, "class", "form-select");
            builder.AddAttribute(23, "value", BindConverter.FormatValue(PersoonsGegevens.Geslacht));
            builder.AddAttribute(24, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => PersoonsGegevens.Geslacht = value, PersoonsGegevens.Geslacht));
            // Marks value as changed by the browser, so the renderer keeps the DOM value in sync
            // with the bound property instead of treating it as a static attribute.
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(25, "option");
            // The empty value lets ValidateGeslachtOnChange recognise a return to the placeholder
            // and show the error.
            builder.AddAttribute(26, "value", "");
            builder.AddAttribute(26, "selected");
            builder.AddContent(27, "Selecteer geslacht");
            builder.CloseElement();
            foreach (string geslacht in ListGeslacht)
            {
                builder.OpenElement(28, "option");
                builder.AddAttribute(29, "value", geslacht);
                builder.AddContent(30, geslacht);
                builder.CloseElement();
            }
            builder.CloseElement();
            // CheckErrorGeslacht runs first, so the tunnel flag is read on every render even when
            // the local flag is already set.
            if (CheckErrorGeslacht() || showErrorGeslacht)
            {
                builder.AddMarkupContent(31, "<div id=\"geslachtError\" class=\"form-text alert-danger\">Selecteer geslacht!</div>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(32, "\r\n            \r\n            \r\n            ");

            // Voorletters
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "mb-3 col-12");
            builder.AddMarkupContent(35, "<label for=\"voorletters\" class=\"form-label control-label\">Voorletter(s)</label>\r\n                ");
            builder.OpenElement(36, "input");
            builder.AddAttribute(37, "placeholder", "Voorletters");
            builder.AddAttribute(38, "type", "text");
            builder.AddAttribute(39, "class", "form-control");
            // A JavaScript string, not a C# handler: the browser drops any keydown whose key name
            // fails the pattern. Named keys such as "Backspace" or "ArrowLeft" consist only of
            // letters and pass, while "1" or "," is blocked; pasted text is not filtered, so the
            // C# validator still checks the full value.
            builder.AddAttribute(40, "onkeydown", "return /^[a-zA-Z .]*$/.test(event.key)");
            builder.AddAttribute(41, "id", "voorletters");
            builder.AddAttribute(42, "aria-describedby", "voorlettersHelp");
            // The validator runs on every keystroke, while the binder below commits the value only
            // on change, so during typing the model holds the last committed text unless the
            // validator seeds it.
            builder.AddAttribute(43, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidateVoorlettersOnInput));
            // On leaving the field the stored initials are reformatted with dots between the
            // letters.
            builder.AddAttribute(44, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, AddDots));
            builder.AddAttribute(45, "value", BindConverter.FormatValue(PersoonsGegevens.Voorletters));
            builder.AddAttribute(46, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => PersoonsGegevens.Voorletters = value, PersoonsGegevens.Voorletters));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(47, "\r\n                ");
            builder.AddMarkupContent(48, "<div id=\"voorlettersHelp\" class=\"form-text\">Voorbeeld: T.A. </div>");
            // CheckErrorvoorletters runs first and may replace errorMessageVoorletters before it
            // is rendered below.
            if (CheckErrorvoorletters() || showErrorVoorletters)
            {
                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "id", "voorlettersError");
                builder.AddAttribute(51, "class", "form-text alert-danger");
                builder.AddContent(52, errorMessageVoorletters);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(53, "\r\n            \r\n            \r\n            ");

            // Tussenvoegsel
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "mb-3 col-12");
            builder.AddMarkupContent(56, "<label for=\"tussenVoegsel\" class=\"form-label\">Tussenvoegsel</label>\r\n                ");
            builder.OpenElement(57, "input");
            builder.AddAttribute(58, "placeholder", "Tussenvoegsel");
            // Keys are limited to letters, spaces and apostrophes here;
            // ValidateTussenVoegselsOnInput then decides which of them count as valid.
            builder.AddAttribute(59, "onkeydown", "return /^[a-zA-Z ']*$/.test(event.key)");
            builder.AddAttribute(60, "type", "text");
            builder.AddAttribute(61, "class", "form-control");
            builder.AddAttribute(62, "id", "tussenVoegsel");
            builder.AddAttribute(63, "aria-describedby", "tussenVoegselHelp");
            builder.AddAttribute(64, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidateTussenVoegselsOnInput));
            builder.AddAttribute(65, "value", BindConverter.FormatValue(PersoonsGegevens.TussenVoegsel));
            builder.AddAttribute(66, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => PersoonsGegevens.TussenVoegsel = value, PersoonsGegevens.TussenVoegsel));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(67, "\r\n                ");
            builder.AddMarkupContent(68, "<div id=\"tussenVoegselHelp\" class=\"form-text\">Voorbeeld: van, der</div>");
            // Unlike the other name fields, this error is driven only by the local flag, with no
            // tunnel lookup.
            if (showErrorTussenVoegsel)
            {
                builder.AddMarkupContent(69, "<div id=\"tussenVoegselError\" class=\"form-text alert-danger\">U mag alleen letters invullen!</div>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(70, "\r\n            \r\n            \r\n            ");

            // Achternaam
            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "mb-3 col-12");
            builder.AddMarkupContent(73, "<label for=\"achternaam\" class=\"form-label control-label\">Achternaam</label>\r\n                ");
            builder.OpenElement(74, "input");
            builder.AddAttribute(75, "placeholder", "Achternaam");
            // Letters, spaces and hyphens pass the key filter, matching the characters
            // ValidateAchternaamOnInput accepts.
            builder.AddAttribute(76, "onkeydown", "return /^[a-zA-Z -]*$/.test(event.key)");
            builder.AddAttribute(77, "type", "text");
            builder.AddAttribute(78, "class", "form-control");
            builder.AddAttribute(79, "id", "achternaam");
            builder.AddAttribute(80, "aria-describedby", "achternaamHelp");
            builder.AddAttribute(81, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidateAchternaamOnInput));
            builder.AddAttribute(82, "value", BindConverter.FormatValue(PersoonsGegevens.Achternaam));
            builder.AddAttribute(83, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => PersoonsGegevens.Achternaam = value, PersoonsGegevens.Achternaam));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(84, "\r\n                ");
            builder.AddMarkupContent(85, "<div id=\"achternaamHelp\" class=\"form-text\">Voorbeeld: Boer</div>");
            if (CheckErrorAchternaam() || showErrorAchternaam)
            {
                builder.OpenElement(86, "div");
                builder.AddAttribute(87, "id", "achternaamError");
                builder.AddAttribute(88, "class", "form-text alert-danger");
                builder.AddContent(89, errorMessageAchternaam);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(90, "\r\n            \r\n            \r\n            ");

            // Geboortedatum
            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "mb-3 col-12");
            builder.AddMarkupContent(93, "<label for=\"geboorteDatum\" class=\"form-label control-label\">Geboortedatum</label>\r\n                ");
            builder.OpenElement(94, "input");
            builder.AddAttribute(95, "type", "date");
            // For a date input, e.Value is either empty or a "yyyy-MM-dd" string;
            // ValidateDateOnInput relies on that shape.
            builder.AddAttribute(96, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ValidateDateOnInput(e.Value)));
            builder.AddAttribute(97, "class", "form-control");
            builder.AddAttribute(98, "id", "geboorteDatum");
            builder.AddAttribute(99, "aria-describedby", "geboorteDatumHelp");
            // The range 1902-01-01 to 2020-01-01 also appears in ValidateDate and
            // ValidateDateOnInput, so a change to the allowed range must be made in all three
            // places.
            builder.AddAttribute(100, "min", DateTime.Parse("1902-01-01").ToString("yyyy-MM-dd"));
            builder.AddAttribute(101, "max", DateTime.Parse("2020-01-01").ToString("yyyy-MM-dd"));
            // HTML date inputs exchange values as "yyyy-MM-dd" whatever the user's locale, so both
            // formatting and parsing use that format with the invariant culture; an empty input
            // binds null to the nullable DateOnly.
            builder.AddAttribute(102, "value", BindConverter.FormatValue(PersoonsGegevens.GeboorteDatum, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.AddAttribute(103, "onchange", EventCallback.Factory.CreateBinder(this, (DateOnly? value) => PersoonsGegevens.GeboorteDatum = value, PersoonsGegevens.GeboorteDatum, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(104, "\r\n                ");
            builder.AddMarkupContent(105, "<div id=\"geboorteDatumHelp\" class=\"form-text\">Voorbeeld: 01-01-1980</div>");
            if (CheckErrorGeboorteDatum() || showErrorGeboorteDatum)
            {
                builder.AddMarkupContent(106, "<div id=\"geboorteDatumError\" class=\"form-text alert-danger\">Geboortedatum is niet juist.</div>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(107, " \r\n            \r\n            \r\n            ");

            // Overleden
            builder.OpenElement(108, "div");
            builder.AddAttribute(109, "class", "mb-3 col-12");
            builder.AddMarkupContent(110, "<label for=\"overleden\" class=\"form-label row ms-0\">Overleden</label>\r\n                ");
            // class, id and aria-describedby are not InputCheckbox parameters; the component
            // passes them on as extra attributes to the rendered checkbox.
            builder.OpenComponent<InputCheckbox>(111);
            builder.AddComponentParameter(112, "class", "aanmelden-input checkbox");
            builder.AddComponentParameter(113, "id", "overleden");
            builder.AddComponentParameter(114, "aria-describedby", "overledenHelp");
            builder.AddComponentParameter(115, "Value", PersoonsGegevens.Overleden);
            // Writes the new value straight into the model; the next render feeds it back through
            // Value, and a changed Overleden value can show or hide the consent and e-mail
            // section.
            builder.AddComponentParameter(116, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => PersoonsGegevens.Overleden = value));
            // The expression tells the input which model property it edits, which is how it builds
            // its field identifier.
            builder.AddComponentParameter(117, "ValueExpression", (Expression<Func<bool>>)(() => PersoonsGegevens.Overleden));
            builder.CloseComponent();
            builder.AddMarkupContent(118, "\r\n                ");
            builder.AddMarkupContent(119, "<div id=\"overledenHelp\" class=\"form-text div-text-checkbox\">Vink dit aan indien deze persoon overleden is</div>");
            builder.CloseElement();

            // Polisnummer
            if (IsReaal)
            {
                // Rendered only when IsReaal is true; the field is optional and has no error
                // display.
                builder.OpenElement(120, "div");
                builder.AddAttribute(121, "class", "mb-3 col-12");
                builder.AddMarkupContent(122, "<label for=\"polisnummer\" class=\"form-label\">Polisnummer</label>\r\n                    ");
                builder.OpenElement(123, "input");
                builder.AddAttribute(124, "placeholder", "Polisnummer");
                builder.AddAttribute(125, "type", "text");
                builder.AddAttribute(126, "class", "form-control");
                builder.AddAttribute(127, "id", "polisnummer");
                builder.AddAttribute(128, "aria-describedby", "polisnummerHelp");
                // Blocks only the space key, whose key name is a single space; every other key
                // passes.
                builder.AddAttribute(129, "onkeydown", "return /^[^ ]*$/.test(event.key)");
                builder.AddAttribute(130, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidatePolisnummerOnInput));
                builder.AddAttribute(131, "value", BindConverter.FormatValue(PersoonsGegevens.Polisnummer));
                builder.AddAttribute(132, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => PersoonsGegevens.Polisnummer = value, PersoonsGegevens.Polisnummer));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.AddMarkupContent(133, "\r\n                    ");
                // The help text says an empty field is acceptable, which matches the absence of
                // any required-field check for this input.
                builder.AddMarkupContent(134, "<div id=\"polisnummerHelp\" class=\"form-text\"><b>Let op:</b> om deze persoon te identificeren bij de verzekeraar hebben we maximaal één polisnummer nodig. Meerdere polisnummers invullen is niet nodig. In plaats van polisnummer staat er ook wel certificaatnummer, contractnummer of overeenkomstnummer. Mocht je niet over een polisnummer beschikken, laat het veld dan leeg.\r\n                    </div>");
                builder.CloseElement();
            }

            // Relatie tot de deelnemer
            if (!IsCB)
            {
                // Rendered only when IsCB is false.
                builder.OpenElement(135, "div");
                builder.AddAttribute(136, "class", "mb-3 col-12");
                builder.AddMarkupContent(137, "<label for=\"relatieTotDeelnemer\" class=\"form-label control-label\">Relatie tot de deelnemer</label>\r\n                    ");
                builder.OpenElement(138, "select");
                // Forces a re-render after a choice so the "Overig" text field appears or
                // disappears at once; the oninput binder has already stored the new value by then.
                builder.AddAttribute(139, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, StateHasChanged));
                builder.AddAttribute(140, "id", "relatieTotDeelnemer");
                builder.AddAttribute(141, "class", "form-select");
                builder.AddAttribute(142, "value", BindConverter.FormatValue(PersoonsGegevens.RelatieTotDeelnemer));
                builder.AddAttribute(143, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => PersoonsGegevens.RelatieTotDeelnemer = value, PersoonsGegevens.RelatieTotDeelnemer));
                builder.SetUpdatesAttributeName("value");
                // This option has no value attribute, so under HTML rules its text is the value
                // that gets submitted and bound if it is chosen.
                builder.OpenElement(144, "option");
                builder.AddAttribute(145, "selected");
                builder.AddContent(146, "Selecteer relatie tot deelnemer");
                builder.CloseElement();
                foreach (string relatie in RelatieTotDeelnemer)
                {
                    builder.OpenElement(147, "option");
                    builder.AddAttribute(148, "value", relatie);
                    builder.AddContent(149, relatie);
                    builder.CloseElement();
                }
                builder.CloseElement();
                // Exact, case-sensitive comparison with the bound value.
                if (PersoonsGegevens.RelatieTotDeelnemer == "Overig")
                {
                    if (Label == "wpp" || Label == "wp")
                    {
                        builder.AddMarkupContent(150, "<label for=\"relatieTotDeelnemerOverig\" class=\"form-label\">Benoem uw relatie tot de deelnemer</label>");
                    }
                    else
                    {
                        builder.AddMarkupContent(151, "<label for=\"relatieTotDeelnemerOverig\" class=\"form-label\">Benoem je relatie tot de deelnemer</label>");
                    }
                    // The free-text relation is committed only on change and has no validator of
                    // its own.
                    builder.OpenElement(152, "input");
                    builder.AddAttribute(153, "type", "text");
                    builder.AddAttribute(154, "class", "form-control");
                    builder.AddAttribute(155, "id", "relatieTotDeelnemerOverig");
                    builder.AddAttribute(156, "aria-describedby", "relatieTotDeelnemerOverigHelp");
                    builder.AddAttribute(157, "value", BindConverter.FormatValue(PersoonsGegevens.RelatieTotDeelnemerOverig));
                    builder.AddAttribute(158, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => PersoonsGegevens.RelatieTotDeelnemerOverig = value, PersoonsGegevens.RelatieTotDeelnemerOverig));
                    builder.SetUpdatesAttributeName("value");
                    builder.CloseElement();
                    builder.AddMarkupContent(159, "\r\n                        <div id=\"relatieTotDeelnemerOverigHelp\" class=\"form-text\"></div>");
                }
                // Only the tunnel flag controls this error; choosing a relation does not clear it
                // until the tunnel entry is no longer true.
                if (CheckErrorRelatieTotDeelnemer())
                {
                    builder.OpenElement(160, "div");
                    builder.AddAttribute(161, "id", "relatieTotDeelnemerError");
                    builder.AddAttribute(162, "class", "form-text alert-danger");
                    builder.AddContent(163, errorMessageRelatieTotDeelnemer);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Toestemming en e-mailadres
            if ((IsASR || IsAchmea || IsReaal) && !PersoonsGegevens.Overleden || IsCB)
            {
                // The outer condition groups as ((IsASR || IsAchmea || IsReaal) && !Overleden) ||
                // IsCB, since && binds tighter than ||: with IsCB the section shows for a deceased
                // person, but with IsReaal alone it hides. Here the consent checkbox is skipped
                // when the lower-cased relation equals the self-participant option text, unless
                // IsCB; a null relation makes the ?. chain yield null, which differs from that
                // text, so the checkbox appears.
                if (IsCB || PersoonsGegevens?.RelatieTotDeelnemer?.ToLower() != "ik ben zelf de deelnemer (dossier staat op mijn naam)")
                {
                    builder.OpenElement(164, "div");
                    builder.AddAttribute(165, "class", "mb-3 col-12");
                    builder.AddMarkupContent(166, "<label for=\"toestemming\" class=\"form-label row ms-0\">Geen bezwaar</label>\r\n                        ");
                    builder.OpenComponent<InputCheckbox>(167);
                    builder.AddComponentParameter(168, "class", "aanmelden-input checkbox");
                    builder.AddComponentParameter(169, "id", "toestemming");
                    builder.AddComponentParameter(170, "aria-describedby", "toestemmingHelp");
                    builder.AddComponentParameter(171, "Value", PersoonsGegevens.Toestemming);
                    builder.AddComponentParameter(172, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => PersoonsGegevens.Toestemming = value));
                    builder.AddComponentParameter(173, "ValueExpression", (Expression<Func<bool>>)(() => PersoonsGegevens.Toestemming));
                    builder.CloseComponent();
                    // Only the wording of the consent help text differs between IsCB and the
                    // insurer cases.
                    if (IsCB)
                    {
                        builder.AddMarkupContent(174, "<div class=\"form-text div-text-checkbox\">\r\n                                Bovengenoemde persoon heeft geen bezwaar om zijn of haar gegevens te delen met Zilvermeer Vergoedingsdienst en a.s.r./ Aegon.De gegevens worden gedeeld voor verdere verwerking voor het verkrijgen van een vergoeding voor mijn dalratro(sen).\r\n                            </div>");
                    }
                    else
                    {
                        builder.AddMarkupContent(175, "<div class=\"form-text div-text-checkbox\">\r\n                                Bovenstaande persoon heeft geen bezwaar om zijn of haar gegevens met ons en de verzekeraar te delen. De gegevens worden gedeeld voor verdere verwerking voor het verkrijgen van een vergoeding in het kader van de dalratroclaim.\r\n                            </div>");
                    }
                    // The consent wrapper closes before the error div, so the error sits outside
                    // it and carries its own mb-3 spacing.
                    builder.CloseElement();
                    if (CheckErrorToestemming())
                    {
                        builder.OpenElement(176, "div");
                        builder.AddAttribute(177, "id", "relatieTotDeelnemerError");
                        builder.AddAttribute(178, "class", "form-text alert-danger mb-3");
                        builder.AddContent(179, errorMessageToestemming);
                        builder.CloseElement();
                    }
                }
                // The e-mail field renders whenever the outer section does, including when the
                // consent checkbox was skipped.
                builder.OpenElement(180, "div");
                builder.AddAttribute(181, "class", "mb-3 col-12");
                builder.AddMarkupContent(182, "<label for=\"emailadres\" class=\"form-label control-label\">E-mail</label>\r\n                    ");
                builder.OpenElement(183, "input");
                builder.AddAttribute(184, "placeholder", "Emailadres");
                builder.AddAttribute(185, "type", "email");
                builder.AddAttribute(186, "class", "form-control");
                builder.AddAttribute(187, "id", "emailadres");
                builder.AddAttribute(188, "aria-describedby", "emailadresHelp");
                // The handler reports true on every keystroke; the only e-mail error comes from
                // the tunnel through CheckErrorEmail.
                builder.AddAttribute(189, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidateEmailOnInput));
                builder.AddAttribute(190, "value", BindConverter.FormatValue(PersoonsGegevens.EmailAdres));
                builder.AddAttribute(191, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => PersoonsGegevens.EmailAdres = value, PersoonsGegevens.EmailAdres));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                // IsCB adds a note that the e-mail address of an heir or contact person may be
                // given for a deceased person.
                if (IsCB)
                {
                    builder.AddMarkupContent(192, "<div id=\"emailadresHelp\" class=\"form-text\">Vul hier het e-mailadres in waarop wij de bovenstaande persoon kunnen bereiken. Bij overleden personen kunt u het e-mailadres van de erfgenaam of contactpersoon invullen.</div>");
                }
                else
                {
                    builder.AddMarkupContent(193, "<div id=\"emailadresHelp\" class=\"form-text\">Vul hier het e-mailadres in waarop wij de bovenstaande persoon kunnen bereiken.</div>");
                }
                if (CheckErrorEmail())
                {
                    builder.OpenElement(194, "div");
                    builder.AddAttribute(195, "id", "emailadresError");
                    builder.AddAttribute(196, "class", "form-text alert-danger");
                    builder.AddContent(197, errorMessageEmailadres);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Opdrachtbevestiging
            if (IsCB)
            {
                // Rendered only when IsCB is true; the checkbox writes Opdrachtbevestiging into
                // the model the same way as the other checkboxes.
                builder.OpenElement(198, "div");
                builder.AddAttribute(199, "class", "mb-3 col-12");
                builder.AddMarkupContent(200, "<label for=\"opdracht\" class=\"form-label control-label row ms-0\">Opdrachtbevestiging</label>\r\n                    ");
                builder.OpenComponent<InputCheckbox>(201);
                builder.AddComponentParameter(202, "class", "aanmelden-input checkbox");
                builder.AddComponentParameter(203, "id", "opdracht");
                builder.AddComponentParameter(204, "aria-describedby", "opdrachtHelp");
                builder.AddComponentParameter(205, "Value", PersoonsGegevens.Opdrachtbevestiging);
                builder.AddComponentParameter(206, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => PersoonsGegevens.Opdrachtbevestiging = value));
                builder.AddComponentParameter(207, "ValueExpression", (Expression<Func<bool>>)(() => PersoonsGegevens.Opdrachtbevestiging));
                builder.CloseComponent();
                builder.AddMarkupContent(208, "\r\n                    ");
                builder.AddMarkupContent(209, "<div class=\"form-text div-text-checkbox\">\r\n                        Hierbij geeft de bovengenoemde persoon opdracht aan Zilvermeer Vergoedingsdienst om zijn of haar dalratro(sen) van a.s.r./Aegon in behandeling te nemen op basis van ‘no cure no pay’. Het tarief voor deze dienstverlening is 10% inclusief BTW van het behaalde resultaat. Als er geen resultaat wordt behaald, ben je Zilvermeer Vergoedingsdienst niets verschuldigd.\r\n                    </div>");
                builder.CloseElement();
                // The error text comes from Meldingen through CheckErrorOpdracht and appears below
                // the closed wrapper.
                if (CheckErrorOpdracht())
                {
                    builder.OpenElement(210, "div");
                    builder.AddAttribute(211, "id", "opdrachtError");
                    builder.AddAttribute(212, "class", "form-text alert-danger mb-3");
                    builder.AddContent(213, errorMessageOpdracht);
                    builder.CloseElement();
                }
            }

            // These three calls close the card body, the card and the outer wrapper opened at the
            // start of the method.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Parameters are already assigned when this runs, so State can build its keys from
        /// PersoonsGegevens.Id before the first render.
        /// </summary>
        protected override void OnInitialized()
        {
            State();
        }

        /// <summary>
        /// Copies seven tunnel flags into the local fields; e-mail is not among them, so its flag
        /// is read only during render. A flag is copied only when it is stored and true: a missing
        /// or false entry leaves the local field as it was, so a call made after initialisation can
        /// raise flags but never lower them.
        /// </summary>
        public void State()
        {
            // TryGetValue leaves the out variable null when the key is absent, which the null
            // checks below rely on.
            StateContainer.ObjectTunnel.TryGetValue($"showErrorGeboorteDatum_{this.PersoonsGegevens.Id}", out var errorGeboorteDatum);
            StateContainer.ObjectTunnel.TryGetValue($"showErrorVoorletters_{this.PersoonsGegevens.Id}", out var errorvoorletters);
            StateContainer.ObjectTunnel.TryGetValue($"showErrorAchternaam_{this.PersoonsGegevens.Id}", out var errorAchternaam);
            StateContainer.ObjectTunnel.TryGetValue($"showErrorGeslacht_{this.PersoonsGegevens.Id}", out var errorGeslacht);
            StateContainer.ObjectTunnel.TryGetValue($"showErrorRelatieTotDeelnemer_{this.PersoonsGegevens.Id}", out var errorRelatieTotDeelnemer);
            StateContainer.ObjectTunnel.TryGetValue($"showErrorToestemming_{this.PersoonsGegevens.Id}", out var errorToestemming);
            StateContainer.ObjectTunnel.TryGetValue($"showErrorOpdracht_{this.PersoonsGegevens.Id}", out var errorOpdracht);

            // Both conditions are needed: null means the key is absent, and the unboxed value must
            // be true; for example, a stored false leaves showErrorGeboorteDatum unchanged.
            if (errorGeboorteDatum != null && (bool)errorGeboorteDatum)
            {
                this.showErrorGeboorteDatum = (bool)errorGeboorteDatum;
            }
            if (errorvoorletters != null && (bool)errorvoorletters)
            {
                this.showErrorVoorletters = (bool)errorvoorletters;
            }

            if (errorAchternaam != null && (bool)errorAchternaam)
            {
                this.showErrorAchternaam = (bool)errorAchternaam;
            }

            if (errorGeslacht != null && (bool)errorGeslacht)
            {
                this.showErrorGeslacht = (bool)errorGeslacht;
            }
            if (errorRelatieTotDeelnemer != null && (bool)errorRelatieTotDeelnemer)
            {
                this.showErrorRelatieTotDeelnemer = (bool)errorRelatieTotDeelnemer;
            }
            if (errorToestemming != null && (bool)errorToestemming)
            {
                this.showErrorToestemming = (bool)errorToestemming;
            }
            if (errorOpdracht != null && (bool)errorOpdracht)
            {
                this.showErrorOpdracht = (bool)errorOpdracht;
            }
            // Requests a render so the copied flags take effect.
            StateHasChanged();
        }
        
        /// <summary>
        /// Both bounds are inclusive: 2020-01-01 returns true, while 2020-01-02 and 1901-12-31
        /// return false.
        /// </summary>
        public bool ValidateDate(DateOnly geboorteDatum)
        {
            DateOnly dateMin = DateOnly.Parse("1902-01-01");
            DateOnly dateMax = DateOnly.Parse("2020-01-01");
            if (geboorteDatum < dateMin || geboorteDatum > dateMax)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the typed value character by character and reports the result through
        /// ValidEntriesCallback. An empty value skips the loop, reports true and leaves
        /// showErrorVoorletters as it was.
        /// </summary>
        private async Task ValidateVoorlettersOnInput(ChangeEventArgs e)
        {
            string value = e.Value?.ToString() ?? "";
            // Set before the check so an invalid character shows this text, unless a true tunnel
            // flag makes CheckErrorvoorletters replace it during the next render.
            errorMessageVoorletters = "U mag alleen voorletters invullen!";
            // Verwijder alle spaties om te controleren op alleen punten/letters
            bool allValid = true;

            // Whitespace is skipped; the first character that is neither a letter nor a dot raises
            // the error and stops the loop, while each valid character clears the flag again.
            foreach (char c in value)
            {
                if (!char.IsWhiteSpace(c))
                {
                    if (!char.IsLetter(c) && c != '.')
                    {
                        showErrorVoorletters = true;  // Dit is geen letter of punt
                        allValid = false;
                        break;
                    }
                    showErrorVoorletters = false;
                }

                // Seeds the model with the raw input only while it is still empty; after that the
                // onchange binder commits later edits.
                if (PersoonsGegevens != null && string.IsNullOrEmpty(PersoonsGegevens.Voorletters))
                {
                    PersoonsGegevens.Voorletters = value;
                }

                if (PersoonsGegevens != null)
                {
                    // Whitespace makes both sides of the filter false, because HasSpecialChars("
                    // ") is true, so it is dropped; every other character is kept. With an empty
                    // model and input "t a", the model is seeded with "t a" and becomes "ta".
                    PersoonsGegevens.Voorletters = new string(PersoonsGegevens.Voorletters?.Trim().ToCharArray().Where(c => !char.IsWhiteSpace(c) || !HasSpecialChars(c.ToString())).ToArray());
                }
            }
            // Reports the result once after the loop, even when the loop exited early.
            await ValidEntriesCallback.InvokeAsync(allValid);
            StateHasChanged();
        }
        /// <summary>
        /// Same pattern as the initials check, but only letters count as valid and the model is
        /// seeded only from a passing character. An empty value reports true and leaves
        /// showErrorTussenVoegsel unchanged.
        /// </summary>
        private async Task ValidateTussenVoegselsOnInput(ChangeEventArgs e)
        {
            string value = e.Value?.ToString() ?? "";
            // Verwijder alle spaties om te controleren op alleen letters
            bool allValid = true;

            foreach (char c in value)
            {
                if (!char.IsWhiteSpace(c))
                {
                    if (!char.IsLetter(c))
                    {
                        showErrorTussenVoegsel = true;  // Dit is geen letter
                        allValid = false;
                        break;
                    }
                    showErrorTussenVoegsel = false;
                    if (PersoonsGegevens != null && string.IsNullOrEmpty(PersoonsGegevens.TussenVoegsel))
                    {
                        PersoonsGegevens.TussenVoegsel = value;
                    }
                }
            }
            await ValidEntriesCallback.InvokeAsync(allValid);
            StateHasChanged();
        }
        /// <summary>
        /// Letters and hyphens are accepted; whitespace is skipped. The model is seeded with the
        /// raw input while it is empty, and an empty value reports true without touching the flag.
        /// </summary>
        private async Task ValidateAchternaamOnInput(ChangeEventArgs e)
        {
            string value = e.Value?.ToString() ?? "";
            errorMessageAchternaam = "U mag alleen letters invullen!";
            // Verwijder alle spaties om te controleren op alleen letters
            bool allValid = true;

            foreach (char c in value)
            {
                if (!char.IsWhiteSpace(c))
                {
                    if (!char.IsLetter(c) && c != '-')
                    {
                        showErrorAchternaam = true;  // Dit is geen letter
                        allValid = false;
                        break;
                    }
                    else
                    {
                        showErrorAchternaam = false;
                    }

                    if (PersoonsGegevens != null && string.IsNullOrEmpty(PersoonsGegevens.Achternaam))
                    {
                        PersoonsGegevens.Achternaam = value;
                    }
                }
            }
            await ValidEntriesCallback.InvokeAsync(allValid);
            StateHasChanged();
        }
        /// <summary>
        /// Does not inspect the value.
        /// </summary>
        private async Task ValidateEmailOnInput(ChangeEventArgs e)
        {
            await ValidEntriesCallback.InvokeAsync(true);
        }
        /// <summary>
        /// allValid never becomes false, so this always reports true; the loop only seeds an empty
        /// model with the full typed value once a non-whitespace character is present.
        /// </summary>
        private async Task ValidatePolisnummerOnInput(ChangeEventArgs e)
        {
            string value = e.Value?.ToString() ?? "";
            errorMessagePolisnummer = "U mag alleen letters invullen!";
            bool allValid = true;

            foreach (char c in value)
            {
                if (!char.IsWhiteSpace(c) && (PersoonsGegevens != null && string.IsNullOrEmpty(PersoonsGegevens.Polisnummer)))
                {
                    PersoonsGegevens.Polisnummer = value!;
                }
            }
            await ValidEntriesCallback.InvokeAsync(allValid);
            StateHasChanged();
        }

        /// <summary>
        /// An empty or partial value reports false and returns early without changing
        /// showErrorGeboorteDatum or re-rendering. A full 10-character ISO date is parsed and
        /// compared with inclusive bounds: "2020-01-01" is valid, while "2020-01-02" or
        /// "1901-12-31" sets the error flag.
        /// </summary>
        private async Task ValidateDateOnInput(object date)
        {
            bool valid = false;
            if (string.IsNullOrEmpty(date.ToString()))
            {
                await ValidEntriesCallback.InvokeAsync(valid);
                return;
            }
            if (date.ToString().Length != 10)
            {
                await ValidEntriesCallback.InvokeAsync(valid);
                return;
            }

            // The input supplies ISO "yyyy-MM-dd" text, a form DateTime.Parse accepts in any
            // culture.
            DateTime dateToCheck = DateTime.Parse(date.ToString());
            DateTime dateMin = DateTime.Parse("1902-01-01");
            DateTime dateMax = DateTime.Parse("2020-01-01");
            if (dateToCheck < dateMin || dateToCheck > dateMax)
            {
                showErrorGeboorteDatum = true;
                await ValidEntriesCallback.InvokeAsync(valid);
            }
            else
            {
                showErrorGeboorteDatum = false;
                valid = true;
                await ValidEntriesCallback.InvokeAsync(valid);
            }
            StateHasChanged();
        }

        /// <summary>
        /// Rebuilds the initials on focus out: dots become spaces, all whitespace is removed, and
        /// dots are placed between the remaining characters. "T.A." and "T A" both become "T.A",
        /// and "ta" becomes "t.a"; case is not changed, and an empty or null value is left alone.
        /// </summary>
        private void AddDots()
        {
            if (PersoonsGegevens != null)
            {
                if (string.IsNullOrEmpty(PersoonsGegevens.Voorletters))
                {
                    return;
                }
                PersoonsGegevens.Voorletters = PersoonsGegevens.Voorletters.Replace('.', ' ');

                PersoonsGegevens.Voorletters = new string(PersoonsGegevens.Voorletters?.Trim().ToCharArray().Where(c => !char.IsWhiteSpace(c)).ToArray());

                // Roep een methode aan om punten tussen karakters toe te voegen
                PersoonsGegevens.Voorletters = AddDotsBetweenCharacters(PersoonsGegevens.Voorletters);
            }
        }

        /// <summary>
        /// string.Join over the char array places a separator only between characters: "abc" gives
        /// "a.b.c", "a" stays "a", and an empty string stays empty.
        /// </summary>
        private string AddDotsBetweenCharacters(string input)
        {
            // Strip eventuele voor/achter spaties en voeg dan punten tussen de karakters toe
            return string.Join(".", input.Trim().ToCharArray());
        }
        /// <summary>
        /// Selecting the placeholder, whose value is an empty string, shows the error; any other
        /// choice clears it. The method contains no await, so it runs to completion synchronously.
        /// </summary>
        private async void ValidateGeslachtOnChange(ChangeEventArgs e)
        {
            string value = e.Value?.ToString() ?? "";

            showErrorGeslacht = string.IsNullOrEmpty(value);
            StateHasChanged();
        }

        /// <summary>
        /// Only forwards the pair; errors from the parent's handler surface through the awaited
        /// callback.
        /// </summary>
        private async Task Delete(int id, string endpoint)
        {
            await DeleteCallback.InvokeAsync((id, endpoint));
        }

        /// <summary>
        /// True when any character is neither a letter nor a digit. For the single characters
        /// passed in from the initials filter, that means whitespace and punctuation such as "."
        /// return true.
        /// </summary>
        private bool HasSpecialChars(string stringToCheck)
        {
            return stringToCheck.Any(ch => !char.IsLetterOrDigit(ch));
        }

        /// <summary>
        /// Called during every render. When the tunnel flag is true it sets the local flag and the
        /// "niet ingevuld" text; a false or missing entry changes nothing, so a local flag set
        /// earlier stays until the input validator clears it.
        /// </summary>
        private bool CheckErrorvoorletters()
        {
            StateContainer.ObjectTunnel.TryGetValue($"showErrorVoorletters_{this.PersoonsGegevens.Id}", out var errorvoorletters);
            if (errorvoorletters != null && (bool)errorvoorletters)
            {
                this.showErrorVoorletters = (bool)errorvoorletters;
                errorMessageVoorletters = "Voorletter(s) zijn niet ingevuld.";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as CheckErrorvoorletters, for the surname key and its "niet ingevuld" text.
        /// </summary>
        private bool CheckErrorAchternaam()
        {
            StateContainer.ObjectTunnel.TryGetValue($"showErrorAchternaam_{this.PersoonsGegevens.Id}", out var errorAchternaam);
            if (errorAchternaam != null && (bool)errorAchternaam)
            {
                this.showErrorAchternaam = (bool)errorAchternaam;
                errorMessageAchternaam = "Achternaam is niet ingevuld.";
                return true;
            }
            return false;
        }

        /// <summary>
        /// No text is set because the gender error markup is fixed.
        /// </summary>
        private bool CheckErrorGeslacht()
        {
            StateContainer.ObjectTunnel.TryGetValue($"showErrorGeslacht_{this.PersoonsGegevens.Id}", out var errorGeslacht);
            if (errorGeslacht != null && (bool)errorGeslacht)
            {
                this.showErrorGeslacht = (bool)errorGeslacht;
                return true;
            }
            return false;
        }
        /// <summary>
        /// No text is set because the date error markup is fixed.
        /// </summary>
        private bool CheckErrorGeboorteDatum()
        {
            StateContainer.ObjectTunnel.TryGetValue($"showErrorGeboorteDatum_{this.PersoonsGegevens.Id}", out var errorGeboorteDatum);
            if (errorGeboorteDatum != null && (bool)errorGeboorteDatum)
            {
                this.showErrorGeboorteDatum = (bool)errorGeboorteDatum;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The error div for the relation renders only when this returns true.
        /// </summary>
        private bool CheckErrorRelatieTotDeelnemer()
        {
            StateContainer.ObjectTunnel.TryGetValue($"showErrorRelatieTotDeelnemer_{this.PersoonsGegevens.Id}", out var errorRelatieTotDeelnemer);
            if (errorRelatieTotDeelnemer != null && (bool)errorRelatieTotDeelnemer)
            {
                this.showErrorRelatieTotDeelnemer = (bool)errorRelatieTotDeelnemer;
                errorMessageRelatieTotDeelnemer = "Dit veld is verplicht.";
                return true;
            }
            return false;
        }
        /// <summary>
        /// This key is read only here, never in State, so the e-mail flag is checked live on each
        /// render.
        /// </summary>
        private bool CheckErrorEmail()
        {
            StateContainer.ObjectTunnel.TryGetValue($"showErrorEmailAdres_{this.PersoonsGegevens.Id}", out var errorEmail);
            if (errorEmail != null && (bool)errorEmail)
            {
                this.showErrorEmailAdres = (bool)errorEmail;
                errorMessageEmailadres = "Dit veld is verplicht.";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes its text from Meldingen.Bezwaar, so Meldingen must be set whenever this flag can
        /// be true.
        /// </summary>
        private bool CheckErrorToestemming()
        {
            StateContainer.ObjectTunnel.TryGetValue($"showErrorToestemming_{this.PersoonsGegevens.Id}", out var errorToestemming);
            if (errorToestemming != null && (bool)errorToestemming)
            {
                this.showErrorToestemming = (bool)errorToestemming;
                errorMessageToestemming = Meldingen.Bezwaar;
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes its text from Meldingen.Opdrachtbevestiging; it is called only from the IsCB
        /// branch of the render.
        /// </summary>
        private bool CheckErrorOpdracht()
        {
            StateContainer.ObjectTunnel.TryGetValue($"showErrorOpdracht_{this.PersoonsGegevens.Id}", out var errorOpdracht);
            if (errorOpdracht != null && (bool)errorOpdracht)
            {
                this.showErrorOpdracht = (bool)errorOpdracht;
                errorMessageOpdracht = Meldingen.Opdrachtbevestiging;

                return true;
            }
            return false;
        }
    }

}
