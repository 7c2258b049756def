/*
 * Builds a TCharacter from a static template and its dynamic data.
 */
namespace zaltanix.core.model.character
{
    public interface ICharacterFactory<TCharacter, TStatic, TDynamic>
    {
        TCharacter Create(TStatic template, TDynamic data);
    }
}
