/*
 * An empty model class that declares only a parameterless constructor and holds no data.
 */
using System.Web;

/// <summary>
/// Summary description for DropDownDataModel
/// </summary>
namespace NORROFEN.Models.DropDownData
{
    public class DropDownDataModel
    {

        public DropDownDataModel()
        {
        }
    }
}
