/*
 * One contract: an implementer reports whether its current input passes its checks.
 */
namespace FamilyLogin
{
    public interface IInputForm
    {
        #region Public methods

        bool IsInputValid();
        #endregion
    }
}
