/*
 * Data holder for a Message and Status string pair returned to callers.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace NORROFEN.Models.Inventory
{
    public class DealerOutputModel
    {
        public string Message { get; set; }

        public string Status { get; set; }
    }
}
