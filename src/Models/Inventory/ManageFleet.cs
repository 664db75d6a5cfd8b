using System.ComponentModel.DataAnnotations;
using System.Web;

namespace NORROFEN.Models.Inventory
{
}
