/*
 * Declares a report model class with no members.
 */
using LoggingHelper;
using System.Net.Mail;
using System.Web;


namespace NORROFEN.Models.Report
{
   public class ReportModel
    {



    }
}
