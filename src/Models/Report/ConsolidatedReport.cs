/*
 * Flat row and chart types for a ticket-level consolidated report. ConsolidatedReportModel carries
 * one ticket per instance, almost entirely as pre-formatted strings, so dates, times, counts and
 * distances arrive already rendered and are never parsed or validated here. Three read-only
 * properties (estimated_cost_string, estimated_time_string, response_string) derive their text
 * from call_assigned_to together with a stored backing value. kendoChartModel gives a single
 * label/value point, and ConsolidatedReportModel holds a list of them in
 * CloseTicketCountInTimeSlot. ConsolidatedReportTimeSlot holds twelve integer counters, one per
 * named two-hour range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace NORROFEN.Models.Report
{
    /// <summary>
    /// One instance per ticket row. Every member is a plain auto-property except the three *_string
    /// properties, so values come out exactly as they were put in.
    /// </summary>
    public class ConsolidatedReportModel
    {
        public string ticketid_alias { get; set; }
        public string call_assigned_to { get; set; }
        public string created_by { get; set; }
        public string creation_time { get; set; }
        public string time_slot { get; set; }
        public string customer_name { get; set; }
        public string customer_contact_no { get; set; }
        public string organization { get; set; }
        public string state { get; set; }
        public string city { get; set; }
        public string language_name { get; set; }
        public string owner_name { get; set; }
        public string owner_contact_number { get; set; }
        public string customer_vehicle_regn_no { get; set; }
        public string vehicle_name { get; set; }
        public string vehicle_type { get; set; }
        public string chassis_number { get; set; }
        public string vehicle_instalation_date { get; set; }
        public string breakdown_location { get; set; }
        public string landmark { get; set; }
        public string warranty { get; set; }
        public string how_did_you_come_to_know_of_eos { get; set; }
        public string type_of_load_carried { get; set; }
        public string nature_of_problem { get; set; }        
        /// <summary>
        /// Trims and lowercases call_assigned_to, then compares it with "dealer". For example, "
        /// Dealer " becomes "dealer" and yields "NA", while "Van" or a null value (turned into ""
        /// by the ?? "") returns estimated_cost unchanged, which may itself be null. The empty
        /// setter discards any assignment, so this value is always derived.
        /// </summary>
        public string estimated_cost_string { get { if (Convert.ToString(call_assigned_to ?? "").ToLower().Trim() != "dealer") { return this.estimated_cost; } return "NA"; } set { } }
        /// <summary>
        /// Follows the same dealer test as estimated_cost_string but passes through estimated_time.
        /// Assigning to this property has no effect.
        /// </summary>
        public string estimated_time_string { get { if (Convert.ToString(call_assigned_to ?? "").ToLower().Trim() != "dealer") { return this.estimated_time; } return "NA"; } set { } }
        public string dealer_code { get; set; }
        public string dealer_name { get; set; }
        public string wm_name { get; set; }
        public string dealer_contact_no { get; set; }
        public string eos_team_member_and_van { get; set; }
        public string open_call_hrs { get; set; }
        /// <summary>
        /// The stamp slots are declared out of numeric order, with time_stamps_status_2 further
        /// down. Any code that maps columns by position, rather than by name, sees them in that
        /// order.
        /// </summary>
        public string time_stamps_status_1 { get; set; }
        public string time_stamps_status_3 { get; set; }
        public string time_stamps_status_4 { get; set; }
        public string time_stamps_status_5 { get; set; }        
        public string escalation_level_van_not_move_1 { get; set; }
        public string escalation_level_ticket_closer_1 { get; set; }
        public string call_closure_status { get; set; }
        public string KmCovered { get; set; }
        public string feedback_taken { get; set; }
        public string feedback_ease_of_getting_call { get; set; }
        public string feedback_response_of_call_center { get; set; }
        public string feedback_timely_updation_by_dealer { get; set; }
        public string feedback_total_repair_time { get; set; }
        public string feedback_eos_charges { get; set; }
        public string feedback_over_all_experience { get; set; }
        public string closure_remarks { get; set; }
        /// <summary>
        /// Follows the same dealer rule as the other *_string properties but passes through
        /// response. It returns "NA" only when call_assigned_to trims and lowercases to exactly
        /// "dealer".
        /// </summary>
        public string response_string { get { if (Convert.ToString(call_assigned_to ?? "").ToLower().Trim() != "dealer") { return this.response; } return "NA"; } set { } }
        public string feedback_count { get; set; }
        public string call_status { get; set; }
        public string complaints { get; set; }
        public string suggestion { get; set; }
        public string feedback_agent { get; set; }
        public string other_remarks { get; set; }
        public string DealerTicketOtherRemark { get; set; }
        public string estimated_distance { get; set; }
        public string van_covered_distance { get; set; }
        public string trip_start_time { get; set; }
        public string trip_end_time { get; set; }
        public string _lanbetia_promise { get; set; }
        public string opportunity_loss { get; set; }
        public string opportunity_loss_remark { get; set; }
        public string opportunity_lost_remarks { get; set; }
        public string remark_ticket_not_closed_24_hours { get; set; }
        public string remark_ticket_not_closed_24_hours_remarks { get; set; }       
        /// <summary>
        /// Declared as an int, so it reads 0 when it is never set. A missing count therefore looks
        /// the same as zero reopens.
        /// </summary>
        public int reopen_count { get; set; }
        public string ChassisNo { get; set; }
        /// <summary>
        /// A non-nullable double that defaults to 0, so an absent reading cannot be told apart from
        /// a reading of zero.
        /// </summary>
        public double OdometerReading { get; set; }
        public string _call_closed_within_24_hours { get; set; }
        public string load_carried { get; set; }
        public string feedback_parameter_wise_score { get; set; }
        public string total_inbound_calls { get; set; }
        public string total_outbound_calls { get; set; }
        public string time_stamps_status_2 { get; set; }
        public string escalation_level_van_not_move_2 { get; set; }
        public string escalation_level_van_not_move_3 { get; set; }
        public string escalation_level_van_not_move_4 { get; set; }
        public string escalation_level_van_not_move_5 { get; set; }
        public string escalation_level_van_not_move_6 { get; set; }
        public string escalation_level_van_not_move_7 { get; set; }
        public string escalation_level_van_not_move_8 { get; set; }
        public string escalation_level_van_not_move_9 { get; set; }
        public string escalation_level_van_not_move_10 { get; set; }
        public string escalation_level_ticket_closer_2 { get; set; }
        public string escalation_level_ticket_closer_3 { get; set; }
        public string escalation_level_ticket_closer_4 { get; set; }
        public string escalation_level_ticket_closer_5 { get; set; }
        public string escalation_level_ticket_closer_6 { get; set; }
        public string escalation_level_ticket_closer_7 { get; set; }
        public string escalation_level_ticket_closer_8 { get; set; }
        public string escalation_level_ticket_closer_9 { get; set; }
        public string escalation_level_ticket_closer_10 { get; set; }
        public string month_name { get; set; }

        public string default_sla_time { get; set; }

        public string region { get; set; }

        public string vehicle_model { get; set; }

        /// <summary>
        /// The only collection on the row, holding label/value points built from kendoChartModel.
        /// </summary>
        public List<kendoChartModel> CloseTicketCountInTimeSlot { get; set; }

        /// <summary>
        /// Backing value for estimated_time_string. It is read directly and is not masked for
        /// dealer assignments.
        /// </summary>
        public string estimated_time { get; set; }

        /// <summary>
        /// Backing value for response_string. Reading this property directly skips the "NA"
        /// masking.
        /// </summary>
        public string response { get; set; }

        /// <summary>
        /// Backing value for estimated_cost_string. It stays readable for dealer rows, where the
        /// *_string property returns "NA".
        /// </summary>
        public string estimated_cost { get; set; }

        public string ticket_id { get; set; }

        /// <summary>
        /// MVC label and display helpers show the Display name in place of the property name, so
        /// the last_Updated_Time column appears as "Reassignment Date and Time".
        /// </summary>
        [Display(Name = "Reassignment Date and Time")]
        public string last_Updated_Time { get; set; }

        [Display(Name = "Overall Customer Satisfied")]
        public string are_you_satisfied { get; set; }

        [Display(Name = "Reason for dissatisfaction")]
        public string not_satisfied_option { get; set; }

        [Display(Name = "Feedback Comments")]
        public string not_satisfied_reason { get; set; }

        /// <summary>
        /// Nullable, so a row with no reassignment leaves this value null rather than 0.
        /// </summary>
        public double? response_time_reassignment { get; set; }
        public string vehicle_warranty { get; set; }
        public string vehicle_amc { get; set; }
        public string vehicle_emission_norms { get; set; }
        public string vehicle_sales_date { get; set; }
        public string van_reached_punch_time { get; set; }
        public string ticket_closed_reason { get; set; }
        public string product_variant_name { get; set; }
    }

    /// <summary>
    /// One chart point pairs a string xAxis label with an integer yAxis value. Id defaults to 0
    /// when it is not set.
    /// </summary>
    public class kendoChartModel
    {
        public Int32 Id { get; set; }
        public string xAxis { get; set; }      
        public Int32 yAxis { get; set; }

    }
    /// <summary>
    /// Each counter is an int that starts at 0. The names split 0 to 24 into twelve consecutive
    /// two-hour ranges, with no overlap implied by the names themselves.
    /// </summary>
    public class ConsolidatedReportTimeSlot
    {
        public int between0to2 { get; set; }
        public int between2to4 { get; set; }
        public int between4to6 { get; set; }
        public int between6to8 { get; set; }
        public int between8to10 { get; set; }
        public int between10to12 { get; set; }
        public int between12to14 { get; set; }
        public int between14to16 { get; set; }
        public int between16to18 { get; set; }
        public int between18to20 { get; set; }
        public int between20to22 { get; set; }
        public int between22to24 { get; set; }       
    }
}
