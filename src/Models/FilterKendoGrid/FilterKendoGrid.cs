/*
 * Turns a grid filter, sent as one '~'-separated string, into the text of a SQL WHERE condition.
 * CreateFilterQuery and CreateFilterQueryEscalation walk the tokens in groups of column, operator
 * and value, with an and/or token between groups. Before anything is built, ColumnName checks each
 * group's column and SqlLiteral rewrites its value. GetExpression then turns the operator and
 * value into the part after the column, and Logic checks each joining word. Most columns are
 * compared case-insensitively by wrapping both sides in trim(upper(...)), while a fixed set is
 * compared as written; a bad name or joining word raises ArgumentException.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace NORROFEN.Models.FilterKendoGrid
{
    public class FilterKendoGrid
    {
        /// <summary>
        /// Builds the text that follows the column; for example, operator gt with value 5 gives
        /// &gt;5. The four like operators put the value, with every ' removed, into a % pattern.
        /// For the nine listed columns the pattern is left bare, and for all others it is wrapped
        /// in trim(upper(...)) to match the upper-cased column the caller writes. The names are
        /// compared whole after trimming and upper-casing, so a bracketed (Age does not count as
        /// Age.
        /// </summary>
        public static string GetExpression(string filterOperator, string filterValue, string filterColumnName)
        {
            string reqFilterOperator = string.Empty;
            if (filterOperator == "contains")
            {
                // The same nine names are listed in CreateFilterQuery. A name added to only one of
                // the two lists would pair a bare column with an upper-cased pattern, or the
                // reverse.
                if (filterColumnName.Trim().ToUpper() == "TotalTicketLifeCycleTimeSlab".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "DefaultSlaTime".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "Age".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "vehicle_instalation_date".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_1".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_3".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_4".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_5".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_2".ToUpper()
                    )
                {
                    // Callers pass the value already quoted by SqlLiteral, so removing every '
                    // unwraps it: 'abc' gives like '%abc%'.
                    reqFilterOperator = "like '%" + filterValue.Replace("'", "") + "%'";
                }
                else if (filterValue.Trim().Contains(")"))
                {
                    // A ')' here is the closing bracket of a group the caller opened. Every ')' is
                    // removed from the value and one is put back after the pattern, so 'abc')
                    // gives like trim(upper('%abc%'))).
                    filterValue = filterValue.Trim().Replace(")", "");
                    reqFilterOperator = "like trim(upper('%" + filterValue.Replace("'", "") + "%'))";
                    reqFilterOperator = reqFilterOperator + ")";
                }
                else
                {
                    reqFilterOperator = "like trim(upper('%" + filterValue.Replace("'", "") + "%'))";
                }

            }
            else if (filterOperator == "doesnotcontain")
            {
                if (filterColumnName.Trim().ToUpper() == "TotalTicketLifeCycleTimeSlab".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "DefaultSlaTime".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "Age".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "vehicle_instalation_date".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_1".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_3".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_4".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_5".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_2".ToUpper()
                    )
                {
                    reqFilterOperator = "not like '%" + filterValue.Replace("'", "") + "%'";
                }
                else
                {
                    reqFilterOperator = "not like trim(upper('%" + filterValue.Replace("'", "") + "%'))";
                }
            }
            else if (filterOperator == "endswith")
            {
                if (filterColumnName.Trim().ToUpper() == "TotalTicketLifeCycleTimeSlab".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "DefaultSlaTime".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "Age".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "vehicle_instalation_date".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_1".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_3".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_4".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_5".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_2".ToUpper()
                    )
                {
                    // endswith puts % only in front, so 'ab' gives like '%ab', and startswith
                    // below puts it only at the end, giving like'ab%'.
                    reqFilterOperator = "like '%" + filterValue.Replace("'", "") + "'";
                }
                else
                {
                    reqFilterOperator = "like trim(upper('%" + filterValue.Replace("'", "") + "'))";
                }
            }

            else if (filterOperator == "startswith")
            {
                if (filterColumnName.Trim().ToUpper() == "TotalTicketLifeCycleTimeSlab".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "DefaultSlaTime".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "Age".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "vehicle_instalation_date".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_1".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_3".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_4".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_5".ToUpper()
                    || filterColumnName.Trim().ToUpper() == "time_stamps_status_2".ToUpper()
                    )
                {
                    reqFilterOperator = "like'" + filterValue.Replace("'", "") + "%'";
                }
                else
                {
                    reqFilterOperator = "like trim(upper('" + filterValue.Replace("'", "") + "%'))";
                }
            }

            // This is a separate if, not part of the chain above. For the like operators none of
            // these branches match, so the pattern built above is kept.
            if (filterOperator == "eq")
            {
                // The value is appended exactly as given. CreateFilterQuery passes either the
                // SqlLiteral form (5 gives =5) or that form already inside trim(upper(...)) ('x'
                // gives =trim(upper('x'))).
                reqFilterOperator = "=" + filterValue;
            }
            else if (filterOperator == "neq")
            {
                reqFilterOperator = "<>" + filterValue;
            }
            else if (filterOperator == "lt")
            {
                reqFilterOperator = "<" + filterValue;
            }
            else if (filterOperator == "lte")
            {
                reqFilterOperator = "<=" + filterValue;
            }
            else if (filterOperator == "gt")
            {
                reqFilterOperator = ">" + filterValue;
            }
            else if (filterOperator == "gte")
            {
                reqFilterOperator = ">=" + filterValue;
            }
            // The result is an empty string when the operator is none of the ten handled above, so
            // the caller writes the column with nothing after it.
            return reqFilterOperator;

        }

        /// <summary>
        /// Reads the tokens four at a time: column, operator, value, then a joining word if more
        /// groups follow. For example, DealerName~contains~'ab'~and~Age~gt~5 gives
        /// trim(upper(DealerName)) like trim(upper('%ab%')) and Age &gt;5. Age is a listed column
        /// and stays bare, and the number 5 stays unquoted. The token count must be 3, 7, 11 and so
        /// on; other counts make the loop read past the array and throw IndexOutOfRangeException.
        /// </summary>
        public static string CreateFilterQuery(string objFilter)
        {
            // Starts as null; string concatenation treats null as empty, so the first piece needs
            // no special case.
            string sbQuery = null;
            // An empty filter splits into one empty token, which ColumnName rejects with
            // ArgumentException.
            string[] ssFilter =  objFilter.Split('~');
            int len = ssFilter.Length;
            for (int i = 0; i < len;)
            {
                // Both tokens are rewritten in place before any check below, so every branch sees
                // the checked name and the literal form of the value.
                ssFilter[i] = ColumnName(ssFilter[i]);
                ssFilter[i + 2] = SqlLiteral(ssFilter[i + 2]);
                if (ssFilter[i].Trim().ToUpper() == "TotalTicketLifeCycleTimeSlab".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "DefaultSlaTime".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "Age".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "vehicle_instalation_date".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "time_stamps_status_1".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "time_stamps_status_3".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "time_stamps_status_4".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "time_stamps_status_5".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "time_stamps_status_2".ToUpper()
                    )
                {                  
                    // Listed columns are written without trim(upper(...)), and the value is passed
                    // on exactly as SqlLiteral left it.
                    sbQuery += (ssFilter[i]) + " " + GetExpression(ssFilter[i + 1], ssFilter[i + 2], ssFilter[i]);
                }
                else if (ssFilter[i + 1] == "contains" || ssFilter[i+1] == "doesnotcontain" || ssFilter[i+1] == "endswith" || ssFilter[i+1] == "startswith")
                {                   
                    // Only this exact bracketed token gets an extra '(' written before its
                    // condition; the same name without brackets does not.
                    if (ssFilter[i] == "(ticketid_alias)")
                    {
                        sbQuery = sbQuery + "(";
                    }
                    // For like operators the value goes to GetExpression unwrapped, because
                    // GetExpression wraps the pattern itself.
                    sbQuery += "trim(upper("+(ssFilter[i]) +")) "+ GetExpression(ssFilter[i + 1], ssFilter[i + 2], ssFilter[i]);
                }
                else
                {
                    // Like (ticketid_alias) above, these three exact bracketed tokens each get an
                    // extra '(' before the condition.
                    if (ssFilter[i] == "(vehicle_emission_norms)")
                    {
                        sbQuery = sbQuery + "(";
                    }
                    if (ssFilter[i] == "(VehicleTagging)")
                    {
                        sbQuery = sbQuery + "(";
                    }
                    if (ssFilter[i] == "(DealerDealerName)")
                    {
                        sbQuery = sbQuery + "(";
                    }
                    // For comparisons the value is wrapped here so that both sides are trimmed and
                    // upper-cased: Name~eq~'x' gives trim(upper(Name)) =trim(upper('x')).
                    sbQuery += "trim(upper(" + (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1], "trim(upper(" +ssFilter[i + 2]+ "))", ssFilter[i]);
                }
                i = i + 3;
                // A joining word is read only when at least two tokens remain after the group. A
                // single trailing token is taken as the next column instead, and the loop then
                // throws, either in ColumnName or because its value lies past the end of the
                // array.
                if (i < len - 1)
                {
                    sbQuery = sbQuery + " " + Logic(ssFilter[i]) + " ";
                    i = i + 1;
                }
            }
            return sbQuery;
        }

        /// <summary>
        /// Uses the same token walk as CreateFilterQuery, but qualifies each column with the table
        /// alias that holds it. The five alarm_age columns are written bare on
        /// alarm_escalation_escalationlevel, dealer_name on _dealer, and organization_name on
        /// organization_organization. Every other column goes on alarm_escalation_escalationlevel,
        /// with trim(upper(...)) on both sides for comparisons. None of the extra '(' handling of
        /// CreateFilterQuery is done here.
        /// </summary>
        public static string CreateFilterQueryEscalation(string objFilter)
        {
            string  sbQuery = null;
            string[] ssFilter = objFilter.Split('~');
            int len = ssFilter.Length;
            for (int i = 0; i < len;)
            {
                ssFilter[i] = ColumnName(ssFilter[i]);
                ssFilter[i + 2] = SqlLiteral(ssFilter[i + 2]);
                // These names are not in GetExpression's list. A like operator on them therefore
                // still gets a trim(upper(...)) pattern, while the column itself is written bare.
                if (ssFilter[i].Trim().ToUpper() == "alarm_age".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "alarm_age_sla_not_met".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "alarm_age_ticket_not_closed".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "alarm_age_van_not_live".ToUpper()
                    || ssFilter[i].Trim().ToUpper() == "alarm_age_lanbetia_promise_48hrs".ToUpper()
                    )
                {
                    sbQuery += "alarm_escalation_escalationlevel."+ (ssFilter[i]) + " " + GetExpression(ssFilter[i + 1], ssFilter[i + 2], ssFilter[i]);
                }
                else if (ssFilter[i].Trim().ToUpper() == "dealer_name_id".ToUpper())
                {
                    // The name is replaced in the token array before it is written, so
                    // dealer_name_id~eq~'x' gives
                    // trim(upper(alarm_escalation_escalationlevel.dealer_name)) =trim(upper('x')).
                    ssFilter[i] = "dealer_name";
                    if (ssFilter[i + 1] == "contains" || ssFilter[i + 1] == "doesnotcontain" || ssFilter[i + 1] == "endswith" || ssFilter[i + 1] == "startswith")
                    {
                        sbQuery += "trim(upper(alarm_escalation_escalationlevel." + (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1], ssFilter[i + 2], ssFilter[i]);
                    }
                    else
                    {
                        sbQuery += "trim(upper(alarm_escalation_escalationlevel." + (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1], "trim(upper(" + ssFilter[i + 2] + "))", ssFilter[i]);
                    }
                }
                else if (ssFilter[i].Trim().ToUpper() == "dealer_name".ToUpper())
                {
                    // dealer_name given directly is read from _dealer, whereas dealer_name_id
                    // reads the same-named column of alarm_escalation_escalationlevel.
                    if (ssFilter[i + 1] == "contains" || ssFilter[i + 1] == "doesnotcontain" || ssFilter[i + 1] == "endswith" || ssFilter[i + 1] == "startswith")
                    {
                        sbQuery += "trim(upper(_dealer." + (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1], ssFilter[i + 2], ssFilter[i]);
                    }
                    else
                    {
                        sbQuery += "trim(upper(_dealer."+ (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1],"trim(upper("+ ssFilter[i + 2]+"))", ssFilter[i]);
                    }

                }
                else if (ssFilter[i].Trim().ToUpper() == "organization_name".ToUpper())
                {
                    if (ssFilter[i + 1] == "contains" || ssFilter[i + 1] == "doesnotcontain" || ssFilter[i + 1] == "endswith" || ssFilter[i + 1] == "startswith")
                    {
                        sbQuery += "trim(upper(organization_organization." + (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1], ssFilter[i + 2], ssFilter[i]);
                    }
                    else
                    {
                        sbQuery += "trim(upper(organization_organization."+ (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1], "trim(upper(" + ssFilter[i + 2] + "))", ssFilter[i]);
                    }

                }
                else if (ssFilter[i + 1] == "contains" || ssFilter[i + 1] == "doesnotcontain" || ssFilter[i + 1] == "endswith" || ssFilter[i + 1] == "startswith")
                {
                    sbQuery += "trim(upper(alarm_escalation_escalationlevel." + (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1], ssFilter[i + 2], ssFilter[i]);

                }
                else
                {
                    sbQuery += "trim(upper(alarm_escalation_escalationlevel." + (ssFilter[i]) + ")) " + GetExpression(ssFilter[i + 1], "trim(upper(" + ssFilter[i + 2] + "))", ssFilter[i]);

                }
                i = i + 3;
                // Uses the same joining-word rule as CreateFilterQuery: a single trailing token is
                // not read as a joining word.
                if (i < len - 1)
                {
                    sbQuery = sbQuery + " " + Logic(ssFilter[i]) + " ";
                    i = i + 1;
                }

            }
            return sbQuery;
        }

        // A filter value as a SQL literal: a number as it is, anything else as a quoted string with
        // ' doubled (the grid sends a string quoted, its ' doubled); the ')' closing a caller's group stays after it.
        private static string SqlLiteral(string filterValue)
        {
            // Every trailing ')' is counted as group closing and split off, so a number or quoted
            // string is recognised without it. For example, 12.5)) gives 12.5 and then 12.5))
            // again.
            string value = filterValue.TrimEnd(')');
            string group = filterValue.Substring(value.Length);
            // Only plain decimals pass: -3 and 12.5 stay unquoted, but 1e5, .5 and an empty value
            // are quoted.
            if (Regex.IsMatch(value, @"^-?[0-9]+(\.[0-9]+)?\z"))
            {
                return value + group;
            }
            // The grid's 'O''Brien' is unwrapped to O'Brien and then re-escaped to 'O''Brien', the
            // same result the bare O'Brien gives, so a value is never escaped twice. A lone ' has
            // length 1, is not unwrapped, and becomes ''''.
            if (value.Length > 1 && value.StartsWith("'") && value.EndsWith("'"))
            {
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
            }
            return "'" + value.Replace("'", "''") + "'" + group;
        }

        // A column name is an identifier (letters, digits, _ and .), with the brackets of a caller's group.
        private static string ColumnName(string filterColumnName)
        {
            // At most one '(' at the start and one ')' at the end are allowed. (Age) and
            // alarm_escalation_escalationlevel.x pass, while ((Age, an empty name or a name with a
            // space throw.
            if (!Regex.IsMatch(filterColumnName, @"^\(?[A-Za-z0-9_.]+\)?\z"))
            {
                throw new ArgumentException("Not a column name: " + filterColumnName);
            }
            return filterColumnName;
        }

        // Filters are joined only with and / or.
        private static string Logic(string filterLogic)
        {
            // The check is case-sensitive, so AND or Or throws.
            if (filterLogic != "and" && filterLogic != "or")
            {
                throw new ArgumentException("Not a filter logic: " + filterLogic);
            }
            return filterLogic;
        }
    }
}
