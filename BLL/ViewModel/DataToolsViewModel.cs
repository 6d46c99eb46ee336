/*
 * Declares an empty class with no members to carry.
 */
namespace BLL.ViewModel
{
    public class DataToolsViewModel
    {
    }
}
