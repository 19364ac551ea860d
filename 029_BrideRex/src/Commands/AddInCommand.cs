/*
 * Declares an empty command class whose behaviour comes entirely from
 * WallOpening.WallOpeningCreator.
 */
namespace Commands
{
    class AddInCommand : WallOpening.WallOpeningCreator
    {
        public AddInCommand()
        {
        }
    }
}
