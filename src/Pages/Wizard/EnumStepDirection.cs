/*
 * Direction of a wizard move; Backward is 0, so it is the enum's default value.
 */
namespace Dalratro.Aanvullend.Pages.Wizard
{
    public enum EnumStepDirection
    {
        Backward = 0,
        Forward,
    }
}
