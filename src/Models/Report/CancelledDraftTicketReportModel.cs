/*
 * Carries a report of cancelled draft tickets. The outer model holds a token, a status, a message
 * and the list of rows. Each row describes one cancelled draft ticket: its vehicle, contact and
 * driver details, source, creation time and cancel reason and remark.
 */
using System;
using System.Collections.Generic;

namespace NORROFEN.Models.Report
{
    public class CancelledDraftTicketReportModel
    {
        public string Token { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }

        public List<CancelledDraftTicketModel> CancelledDraftTicketList { get; set; }
    }

    public class CancelledDraftTicketModel
    {
        public string Token { get; set; }
        public string Message { get; set; }

        public int UtcMinute { get; set; }

        public int DraftTicketId { get; set; }

        public string VehicleRegistrationNumber { get; set; }

        public string ChassisNumber { get; set; }

        public string Comments { get; set; }

        public string ContactNumber { get; set; }

        public string DriverName { get; set; }

        /// <summary>
        /// Nullable, so an absent value stays null instead of turning into false.
        /// </summary>
        public bool? KamUser { get; set; }

        public DateTime CreationTime { get; set; }

        public string TollFreeNoSource { get; set; }

        public string TicketCancelReason { get; set; }

        public string TicketCancelRemark { get; set; }
    }
}
