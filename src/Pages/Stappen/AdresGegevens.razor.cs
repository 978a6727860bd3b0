/*
 * Renders one address card in a multi-step form, with postcode, house number and house number
 * addition inputs bound two-way to the AdresGegevensViewModel parameter. Typing in the postcode or
 * house number runs a validator that reports true or false to the parent through
 * ValidEntriesCallback. Whether an error message appears on render is read from the injected
 * StateContainer's ObjectTunnel, under keys that embed the address Id, so these flags are shared
 * with any other code using the same container. The delete button hands the Id and a fixed
 * endpoint constant back to the parent through DeleteCallback instead of calling anything itself.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Dalratro.Aanvullend.Helpers;
using Dalratro.Aanvullend.Models;
using Dalratro.Shared;

namespace Dalratro.Aanvullend.Pages.Stappen;

public class AdresGegevens : ComponentBase
{
    /// <summary>
    /// Sent to the parent together with the Id when delete is clicked; this component does nothing
    /// else with it.
    /// </summary>
    private string Endpoint = DefaultConstants.DELETE_ENDPOINT_DELETE_RELATIE_ADRES;

    /// <summary>
    /// Must be set before initialization, because State and every render read its Id and the input
    /// binders write straight into its properties.
    /// </summary>
    [Parameter]
    public AdresGegevensViewModel adresGegevens { get; set; }

    /// <summary>
    /// Receives the result of each postcode or house number keystroke; an empty postcode reports
    /// true.
    /// </summary>
    [Parameter]
    public EventCallback<bool> ValidEntriesCallback { get; set; }
    
    [Parameter]
    public EventCallback<(int, string)> DeleteCallback { get; set; }
    
    [Parameter]
    public bool HideDeleteButton { get; set; }
    
    /// <summary>
    /// Keyed object store; this component reads "showErrorPostCode_{Id}" and
    /// "showErrorHuisNummer_{Id}" from it and expects bool values there.
    /// </summary>
    [Inject]
    private StateContainer StateContainer { get; set; }
    public bool showErrorPostCode;
    public bool showErrorHuisnummer;

    /// <summary>
    /// Text of the postcode error message; GetPostCodeErrorString fills it from the current
    /// postcode.
    /// </summary>
    private string postcodeError = "";

    /// <summary>
    /// The sequence numbers are fixed literals so Blazor's diff can match frames between renders;
    /// each must stay unique and must not be computed at run time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mt-2 mb-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "card");

        // Card header with optional delete button
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "card-header");
        builder.AddMarkupContent(6, "\r\n           Adresgegevens\r\n");
        if (!HideDeleteButton)
        {
            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "type", "button");
            builder.AddAttribute(9, "class", "main-danger-button float-end");
            // The Id is read when the click happens, so it follows the current adresGegevens
            // rather than the value at first render.
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Delete(adresGegevens.Id, Endpoint)));
            builder.AddContent(11, "Verwijderen");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(12, "\r\n        ");

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "card-body");
        builder.AddAttribute(15, "id", adresGegevens.Id);

        // Postcode
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "mb-3 col-12");
        builder.AddMarkupContent(18, "<label for=\"postCode\" class=\"form-label\">Postcode</label>\r\n                ");
        builder.OpenElement(19, "input");
        builder.AddAttribute(20, "placeholder", "Postcode");
        builder.AddAttribute(21, "type", "text");
        builder.AddAttribute(22, "class", "form-control");
        builder.AddAttribute(23, "id", "postCode");
        builder.AddAttribute(24, "aria-describedby", "postCodeHelp");
        // oninput validates on every keystroke, while the onchange binder below writes to the
        // model only when the browser raises change, so validation runs ahead of the stored value.
        builder.AddAttribute(25, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidatePostcodeOnInput));
        builder.AddAttribute(26, "value", BindConverter.FormatValue(adresGegevens.PostCode));
        builder.AddAttribute(27, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => adresGegevens.PostCode = value, adresGegevens.PostCode));
        // Marks "value" as updated by the onchange binder, so a re-render does not overwrite what
        // the user is typing.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(28, "\r\n                ");
        builder.AddMarkupContent(29, "<div id=\"postCodeHelp\" class=\"form-text\">Voorbeeld: 1000 AB</div>");
        // The error block appears only when the state container holds true for this address's
        // postcode key; CheckPostCode also refreshes postcodeError, so an empty postcode shows
        // "niet ingevuld" and any other postcode shows "niet juist ingevuld".
        if (CheckPostCode())
        {
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "id", "geslachtError");
            builder.AddAttribute(32, "class", "form-text alert-danger");
            builder.AddContent(33, postcodeError);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(34, "\r\n            ");

        // Huisnummer
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "mb-3 col-12");
        builder.AddMarkupContent(37, "<label for=\"huisnummer\" class=\"form-label\">Huisnummer</label>\r\n                ");
        builder.OpenElement(38, "input");
        builder.AddAttribute(39, "placeholder", "Huisnummer");
        builder.AddAttribute(40, "type", "number");
        builder.AddAttribute(41, "min", "1");
        builder.AddAttribute(42, "class", "form-control");
        builder.AddAttribute(43, "id", "huisnummer");
        builder.AddAttribute(44, "aria-describedby", "huisnummerHelp");
        builder.AddAttribute(45, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ValidateHuisnummerOnInput));
        builder.AddAttribute(46, "value", BindConverter.FormatValue(adresGegevens.HuisNummer, CultureInfo.InvariantCulture));
        // Parses into int? with the invariant culture; clearing the field stores null in
        // HuisNummer.
        builder.AddAttribute(47, "onchange", EventCallback.Factory.CreateBinder(this, (int? value) => adresGegevens.HuisNummer = value, adresGegevens.HuisNummer, CultureInfo.InvariantCulture));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(48, "\r\n                ");
        builder.AddMarkupContent(49, "<div id=\"huisnummerHelp\" class=\"form-text\">Voorbeeld: 10</div>");
        if (CheckHuisNummer())
        {
            builder.AddMarkupContent(50, "<div id=\"geslachtError\" class=\"form-text alert-danger\">Huisnummer is niet ingevuld.</div>");
        }
        builder.CloseElement();
        builder.AddMarkupContent(51, "\r\n            ");

        // Huisnummertoevoeging
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "mb-3 col-12");
        builder.AddMarkupContent(54, "<label for=\"huisnummerToevoeging\" class=\"form-label\">Huisnummertoevoeging</label>\r\n                ");
        builder.OpenElement(55, "input");
        builder.AddAttribute(56, "placeholder", "Huisnummertoevoeging");
        // The inline script returns false for keys whose name holds no letter or digit, so the
        // browser drops them: "-" is blocked, while "Backspace" or "Tab" pass because their names
        // contain letters.
        builder.AddAttribute(57, "onkeydown", "return /[a-z0-9]/i.test(event.key)");
        builder.AddAttribute(58, "type", "text");
        builder.AddAttribute(59, "class", "form-control");
        builder.AddAttribute(60, "id", "huisnummerToevoeging");
        builder.AddAttribute(61, "aria-describedby", "huisnummerToevoegingHelp");
        builder.AddAttribute(62, "value", BindConverter.FormatValue(adresGegevens.HuisnummerToevoeging));
        builder.AddAttribute(63, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => adresGegevens.HuisnummerToevoeging = value, adresGegevens.HuisnummerToevoeging));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(64, "\r\n                ");
        builder.AddMarkupContent(65, "<div id=\"huisnummerToevoegingHelp\" class=\"form-text\">Voorbeeld: A, b </div>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        State();
    }

    /// <summary>
    /// Copies only flags stored as true; a missing key or a stored false leaves the local field
    /// unchanged.
    /// </summary>
    public void State()
    {
        object oPostCodeExists;
        StateContainer.ObjectTunnel.TryGetValue($"showErrorPostCode_{adresGegevens.Id}", out oPostCodeExists);

        object oHuisNummerExists;
        StateContainer.ObjectTunnel.TryGetValue($"showErrorHuisNummer_{adresGegevens.Id}", out oHuisNummerExists);

        if (oPostCodeExists != null && (bool)oPostCodeExists)
        {
            this.showErrorPostCode = (bool)oPostCodeExists;
        }
        
        if (oHuisNummerExists != null && (bool)oHuisNummerExists)
        {
            this.showErrorHuisnummer = (bool)oHuisNummerExists;
        }
        
        this.StateHasChanged();
    }

    /// <summary>
    /// Only values below 1 fail: 0 gives false, 1 gives true.
    /// </summary>
    public bool ValidateHuisnummer(int huisnummer)
    {
        var checkValidation = true;
        if (huisnummer < 1)
        {
            checkValidation = false;
        }

        return checkValidation;
    }

    /// <summary>
    /// A null or empty postcode counts as valid. The pattern needs a first digit 1 to 9, three more
    /// digits, optional whitespace, then two letters that may not begin with sa, sd or ss;
    /// IgnoreCase also applies to that lookahead, so "1234 SA" fails and "1234AB" matches.
    /// </summary>
    public bool ValidatePostCode(String postCode)
    {
        if (String.IsNullOrEmpty(postCode))
        {
            this.showErrorPostCode = false;
            return true;
        }
        this.postcodeError = this.GetPostCodeErrorString(postCode);
        var inputRegex = @"^[1-9][0-9]{3}\s?(?!sa|sd|ss)[a-zA-Z]{2}$";
        this.showErrorPostCode = true;
        this.StateHasChanged();
        return System.Text.RegularExpressions.Regex.IsMatch(postCode, inputRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    }

    private async Task ValidatePostcodeOnInput(ChangeEventArgs e)
    {
        // A null event value is treated as an empty string, which reports valid and hides the
        // error.
        var postCode = e.Value?.ToString() ?? "";
        var validation = true;
        this.postcodeError = "Postcode is niet juist ingevuld.";

        if (!String.IsNullOrEmpty(postCode))
        {
            if (!this.ValidatePostCode(postCode))
            {
                this.showErrorPostCode = true;
                validation = false;
            }
            else
            {
                this.showErrorPostCode = false;
            }
        }
        else
        {
            this.showErrorPostCode = false;
            validation = true;
        }

        await this.ValidEntriesCallback.InvokeAsync(validation);
        this.StateHasChanged();
    }

    private async Task ValidateHuisnummerOnInput(ChangeEventArgs e)
    {
        var input = e.Value?.ToString() ?? "";
        var validation = true;
        // Text that does not parse, such as an empty field, leaves validation true and
        // showErrorHuisnummer unchanged; "0" parses and reports false.
        if (int.TryParse(input, out int result))
        {
            if (result < 1)
            {
                validation = false;
                showErrorHuisnummer = true;
            }
            else
            {
                showErrorHuisnummer = false;
            }
        }
        
        await this.ValidEntriesCallback.InvokeAsync(validation);
        this.StateHasChanged();
    }

    private async Task Delete(int id, string endpoint)
    {
        // The parent receives the (id, endpoint) pair and carries out the removal.
        await this.DeleteCallback.InvokeAsync((id, endpoint));
    }
    
    /// <summary>
    /// Called during rendering, so every render re-reads the shared flag for the current Id.
    /// </summary>
    private bool CheckPostCode()
    {
        object oPostCodeExists;
        StateContainer.ObjectTunnel.TryGetValue($"showErrorPostCode_{adresGegevens.Id}", out oPostCodeExists);
        
        if (oPostCodeExists != null && (bool)oPostCodeExists)
        {
            showErrorPostCode = (bool)oPostCodeExists;
            this.postcodeError = this.GetPostCodeErrorString(adresGegevens.PostCode);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same lookup as CheckPostCode, but the house number message is fixed markup, so no error text
    /// needs updating.
    /// </summary>
    private bool CheckHuisNummer()
    {
        object oHuisNummerExists;
        StateContainer.ObjectTunnel.TryGetValue($"showErrorHuisNummer_{adresGegevens.Id}", out oHuisNummerExists);
        
        if (oHuisNummerExists != null && (bool)oHuisNummerExists)
        {
            this.showErrorHuisnummer = (bool)oHuisNummerExists;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Chooses the message by emptiness alone: null or "" gives "niet ingevuld", anything else
    /// gives "niet juist ingevuld", without checking the format.
    /// </summary>
    private string GetPostCodeErrorString(string postCode)
    {
        if (String.IsNullOrEmpty(postCode))
        {
            return "Postcode is niet ingevuld.";
        }
        return "Postcode is niet juist ingevuld.";
    }
}
