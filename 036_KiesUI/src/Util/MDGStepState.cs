/*
 * Integer step codes from zero: four steps in order, then a cancel value.
 */
namespace Kies.UI.Util
{
    public enum MDGStepState : int
    {
        Step1 = 0,
        Step2,
        Step3,
        Step4,
        StepCancel
    }
}
