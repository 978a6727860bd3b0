/*
 * A modal dialog that renders nothing until ShowPop is called. It then draws modal markup with the
 * title, the message and a footer that the overridable BuildButtons fills. Clicking a footer
 * button hides the dialog and passes that button's bool to ConfirmedChanged. Subclasses change
 * only the set of buttons.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Dalratro.Aanvullend.Pages.Components
{
    public class InformationDialog : ComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string Message { get; set; }

        [Parameter]
        public EventCallback<bool> ConfirmedChanged { get; set; }

        /// <summary>
        /// False by default, so the tree stays empty. ShowPop sets it and Close clears it.
        /// </summary>
        private bool showPopup;

        public void ShowPop()
        {
            showPopup = true;
            // Setting the field alone does not rerender the component. StateHasChanged queues the
            // render that makes the dialog appear.
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!showPopup)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade show d-block");
            builder.AddAttribute(2, "role", "dialog");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "modal-dialog");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "modal-content");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "modal-header");
            builder.OpenElement(9, "h5");
            builder.AddAttribute(10, "class", "modal-title");
            builder.AddContent(11, Title);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "modal-body");
            // Because Message is wrapped as MarkupString, any HTML in it is rendered rather than
            // escaped. A null message becomes empty.
            builder.AddContent(14, (MarkupString)(Message ?? ""));
            builder.CloseElement();
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "modal-footer");
            BuildButtons(builder);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected virtual void BuildButtons(RenderTreeBuilder builder)
        {
            BuildButton(builder, "Ok", true);
        }

        protected void BuildButton(RenderTreeBuilder builder, string tekst, bool confirmed)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "btn main-button");
            // The lambda captures confirmed, so each button reports its own value. Because this is
            // the receiver, the component rerenders after Close completes.
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close(confirmed)));
            builder.AddContent(4, tekst);
            builder.CloseElement();
        }

        private async Task Close(bool confirmed)
        {
            // The flag is cleared before the callback is awaited, so the rerender that follows the
            // click no longer draws the dialog.
            showPopup = false;
            await ConfirmedChanged.InvokeAsync(confirmed);
        }
    }
}
