/*
 * Department access that only switches to the "Content" connection string.
 */
namespace Obremex.Framework.DAL
{
    public class Department : Dummy.Department
    {
        public Department()
        {
            loadConnectString("Content");
        }
    }
}
