/*
 * Provides a step-by-step container that renders a tab strip for the registered WizardStep list,
 * the child content, and Back/Next buttons, and cascades itself to descendants. Steps are appended
 * through AddStep, and that list order defines both tab order and navigation. GoNext and GoBack
 * first notify the parent through NextStep or BackStep, then move the active step with SetActive,
 * which refuses to move while BlockStep is set and recomputes IsLastStep and IsOneLastStep. The
 * first step is activated only after the first render. Once the last step is active, the tabs
 * become plain labels and the buttons disappear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace Dalratro.Aanvullend.Pages.Wizard
{
    public class Wizard : ComponentBase
    {
        [Parameter] public string Id { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }
        /// <summary>
        /// Although ActiveStep and ActiveStepIx are parameters, SetActive overwrites them and is
        /// the one place that keeps them consistent with each other.
        /// </summary>
        [Parameter] public WizardStep? ActiveStep { get; set; }
        /// <summary>
        /// While true, SetActive ignores every request and GoNext stays on the current step; GoBack
        /// clears it.
        /// </summary>
        [Parameter] public bool BlockStep { get; set; }
        [Parameter] public EventCallback<WizardStep> NextStep { get; set; }
        [Parameter] public EventCallback<WizardStep> BackStep { get; set; }
        [Parameter] public int ActiveStepIx { get; set; }
        public bool IsLastStep { get; set; }
        public bool IsOneLastStep { get; set; }
        /// <summary>
        /// Set before the NextStep or BackStep callback runs, so a handler that reads it sees the
        /// direction of the current move.
        /// </summary>
        public EnumStepDirection StepDirection { get; set; }
        public bool DisableNextButton { get; set; }
        /// <summary>
        /// Steps in registration order; indices into this list are the 0-based step positions used
        /// throughout.
        /// </summary>
        protected internal List<WizardStep> Steps = new List<WizardStep>();
        Dictionary<int, string> folderIcon = new Dictionary<int, string>();
        protected internal async Task GoBack()
        {
            StepDirection = EnumStepDirection.Backward;
            await BackStep.InvokeAsync(ActiveStep);
            // Going back always clears the block, so the SetActive call that follows is not
            // ignored.
            if (BlockStep)
                BlockStep = false;
            // At index 0 there is no previous step, so nothing moves.
            if (ActiveStepIx > 0)
                SetActive(Steps[ActiveStepIx - 1]);
        }
        protected internal async Task GoNext()
        {
            StepDirection = EnumStepDirection.Forward;
            await NextStep.InvokeAsync(ActiveStep);
            // BlockStep is read after the parent's handler completes, so its value at that point
            // decides whether the wizard advances.
            if (BlockStep)
                return;
            // Example with 4 steps: from index 2 the guard passes (2 < 3) and index 3 becomes
            // active; from index 3 nothing happens.
            if (ActiveStepIx < Steps.Count - 1)
                SetActive(Steps[Steps.IndexOf(ActiveStep) + 1]);
        }
        /// <summary>
        /// Tab clicks call this directly and bypass the NextStep and BackStep callbacks, but
        /// BlockStep still stops them.
        /// </summary>
        protected internal void SetActive(WizardStep step)
        {
            if (BlockStep)
                return;
            ActiveStep = step ?? throw new ArgumentNullException(nameof(step));
            ActiveStepIx = StepsIndex(step);
            // Example with 3 steps: index 2 sets IsLastStep, index 1 sets IsOneLastStep, and index
            // 0 clears both; with a single step, index 0 is the last step and IsOneLastStep stays
            // false.
            if (ActiveStepIx == Steps.Count - 1)
            {
                IsLastStep = true;
            }
            else
            {
                IsLastStep = false;
            }
            if (ActiveStepIx == Steps.Count - 2)
            {
                IsOneLastStep = true;
            }
            else
            {
                IsOneLastStep = false;
            }
        }
        public int StepsIndex(WizardStep step)
        {
            return StepsIndexInternal(step);
        }
        protected int StepsIndexInternal(WizardStep step)
        {
            // Throws on null rather than returning -1; otherwise IndexOf gives the 0-based
            // position, or -1 for a step that was never added.
            if (step == null)
                throw new ArgumentNullException(nameof(step));
            return Steps.IndexOf(step);
        }

        protected internal void AddStep(WizardStep step)
        {
            // There is no duplicate check: adding the same step twice keeps both entries, and
            // IndexOf then returns the first.
            Steps.Add(step);
        }

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                // Activation waits until after the first render, and Steps[0] throws if no step
                // has been added by then; StateHasChanged is needed because state set in
                // OnAfterRender does not trigger a render by itself.
                SetActive(Steps[0]);
                StateHasChanged();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Cascades this instance so that components inside ChildContent can reach the wizard.
            builder.OpenComponent<CascadingValue<Wizard>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, "class", "wizard my-5");
                content.AddAttribute(5, "id", Id);

                content.OpenElement(6, "ul");
                content.AddAttribute(7, "class", "nav nav-tabs justify-content-center");
                content.AddAttribute(8, "role", "tablist");
                foreach (var step in Steps)
                {
                    content.OpenElement(9, "li");
                    // Tab ids are 1-based, so the first step gets step-1.
                    content.AddAttribute(10, "id", "step-" + (StepsIndex(step) + 1).ToString());
                    content.AddAttribute(11, "class", "nav-item flex-fill");
                    // The final step's tab is hidden, so that step is reachable only by advancing,
                    // not from the tab strip.
                    content.AddAttribute(12, "style", StepsIndex(step) + 1 == Steps.Count ? "display:none;" : "");
                    content.AddAttribute(13, "role", "presentation");
                    content.AddAttribute(14, "data-bs-toggle", "tooltip");
                    content.AddAttribute(15, "data-bs-placement", "top");
                    // While a non-last step is active, tabs are clickable links to SetActive; once
                    // the last step is active, or before any step is active, they render as labels
                    // with no handler.
                    if (ActiveStep != null && Steps.Count != StepsIndex(ActiveStep) + 1)
                    {
                        content.OpenElement(16, "a");
                        content.AddAttribute(17, "class", "nav-link " + (ActiveStep == step ? "active" : ""));
                        content.AddAttribute(18, "href", "javascript: void(0)");
                        content.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => SetActive(step)));
                        content.AddContent(20, step.Name);
                        content.CloseElement();
                    }
                    else
                    {
                        content.OpenElement(21, "label");
                        content.AddAttribute(22, "class", "nav-link " + (ActiveStep == step ? "active" : ""));
                        content.AddContent(23, step.Name);
                        content.CloseElement();
                    }
                    content.CloseElement();
                }
                content.CloseElement();

                content.OpenElement(25, "div");
                content.AddAttribute(26, "class", "tab-content");
                content.AddAttribute(27, "id", "container-fluid");
                content.AddContent(28, ChildContent);
                content.CloseElement();
                content.CloseElement();

                // Buttons exist only while a non-last step is active, so none are shown before
                // OnAfterRender activates the first step.
                if (ActiveStep != null && Steps.Count != StepsIndex(ActiveStep) + 1)
                {
                    // No Back button is rendered on the step named Persoonsgegevens, and on the
                    // first step the button is disabled.
                    if (ActiveStep.Name != "Persoonsgegevens")
                    {
                        content.OpenElement(29, "button");
                        content.AddAttribute(30, "class", "btn main-button col-sm-auto my-2");
                        content.AddAttribute(31, "type", "button");
                        content.AddAttribute(32, "disabled", ActiveStepIx == 0);
                        content.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
                        content.AddContent(34, "Vorige");
                        content.CloseElement();
                    }
                    content.OpenElement(35, "button");
                    content.AddAttribute(36, "class", "btn main-button col-sm-auto my-2 offset-sm-4 ms-2 float-end");
                    // On the second-to-last step the Next button becomes a submit button labelled
                    // Verstuur; clicking it still runs GoNext, which moves to the hidden final
                    // step.
                    content.AddAttribute(37, "type", IsOneLastStep ? "submit" : "button");
                    content.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoNext));
                    content.AddAttribute(39, "disabled", DisableNextButton);
                    content.AddContent(40, IsOneLastStep ? "Verstuur" : "Volgende");
                    content.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Dictionary.Add throws on a duplicate key, so the keys 1 to 10 must stay distinct;
            // the values are Font Awesome class strings.
            folderIcon.Add(1, "fas fa-folder-open");
            folderIcon.Add(2, "fas fa-briefcase");
            folderIcon.Add(3, "fas fa-star");
            folderIcon.Add(4, "fas fa-star");
            folderIcon.Add(5, "fas fa-star");
            folderIcon.Add(6, "fas fa-flag-checkered");
            folderIcon.Add(7, "fas fa-flag-checkered");
            folderIcon.Add(8, "fas fa-flag-checkered");
            folderIcon.Add(9, "fas fa-flag-checkered");
            folderIcon.Add(10, "fas fa-flag-checkered");
        
        }
    }
}
