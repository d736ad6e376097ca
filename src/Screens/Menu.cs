/*
 * Menu screen that adds nothing to the base Screen's show and hide.
 */
namespace Melvero.Application.Screens
{
    public class Menu : Screen
    {
    }
}
