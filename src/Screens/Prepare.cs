/*
 * Preparation screen that adds nothing to the base Screen's show and hide.
 */
namespace Melvero.Application.Screens
{
    public class Prepare : Screen
    {
    }
}
