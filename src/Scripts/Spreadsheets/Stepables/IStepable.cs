/*
 * Anything Stepper advances once per frame by calling Step.
 */
namespace Spreadsheets.Stepables
{
    public interface IStepable
    {
        void Step();
    }
}
