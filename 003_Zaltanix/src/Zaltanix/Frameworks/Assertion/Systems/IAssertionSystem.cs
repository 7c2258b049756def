/*
 * Checks equality, inequality or truth of values with an error message; an EErrorMode picks
 * whether a false or true result counts as failure.
 */
namespace Zaltanix.Frameworks.Assertion.Systems
{
    public interface IAssertionSystem
    {
        bool IsEqual(int expected, int received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse);

        bool IsNotEqual(object expected, object received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse);

        bool IsTrue(bool received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse);
    }
}
