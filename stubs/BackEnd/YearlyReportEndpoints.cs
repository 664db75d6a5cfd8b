using System.Globalization;
using System.Text.RegularExpressions;

namespace BackEnd;

/// <summary>
/// The yearly reports at the AppSettings paths Api/Report/... (EOS call count, HD bus and LMD contribution,
/// dealer-wise calls and their reasons beyond 24 hours, time-slot closure, toll-free sources, opportunity loss,
/// call feedback rating, closures over 24 hours by product and by reason, declined calls), the KAM and
/// fleet-manager tickets (Api/Ticket?kam=), the van and dealer scores (Api/Report?ReportType=) and the ticket
/// scores (Api/Report?TicketType=), all computed from the tickets held for the range, state, city and dealer asked for.
/// </summary>
public static class YearlyReportEndpoints
{
    // The product variants as the reports name them, by the ticket's VehicleTagging.
    private static readonly Dictionary<string, string> Products = new(StringComparer.OrdinalIgnoreCase) { ["HD Truck"] = "Hd", ["HD Bus"] = "Bus", ["LMD"] = "Lmd" };

    // Report columns and the list names (letters and digits, lower case) that count in them; a name counts in
    // the first column whose entry it ends with (a value sent as "type-name" too), else in Other.
    private static readonly (string column, string[] names)[] Reasons24 =
    {
        ("MajorDiffrentialProblem", new[] { "majordifferentialproblem" }), ("MajorEngineProblem", new[] { "majorengineproblem" }),
        ("GearBoxProblem", new[] { "gearboxproblem" }), ("PaymentApproaval", new[] { "paymentapproval" }), ("TechnicianNotAvailable", new[] { "techniciannotavailable" }),
        ("SparePartsNotAvailable", new[] { "sparepartsnotavailable", "sparepartnotavailable" }), ("FIP", new[] { "fip" }), ("Major", new[] { "major" }),
    };
    private static readonly (string column, string[] names)[] Sources =
    {
        ("VehicleSticker", new[] { "vehiclesticker" }), ("Dealer", new[] { "dealer", "dealerboard" }), ("ServiceBook", new[] { "servicebook" }),
        ("AlreadyAware", new[] { "alreadyaware" }), ("Owner", new[] { "owner" }), ("SMS", new[] { "sms" }), ("CoDriver", new[] { "codriver" }),
        ("Maanger", new[] { "manager" }), ("Internet", new[] { "internet" }),
    };
    private static readonly (string column, string[] names)[] Losses =
    {
        ("LocalTechCome", new[] { "localtechniciancame" }), ("DealerTakingTooMuchTime", new[] { "dealertakingtoomuchtime" }), ("EosChargesHigh", new[] { "eoschargeshigh" }),
    };
    private static readonly string[] Questions = { "EasyGettingCall", "ResponseOfCall", "TimelyUpdation", "RepairTime", "EosCharges", "OverAllExperience" };

    // The calls created in the range, state, city and dealer (S-code) asked for (empty: all), with the time the van
    // reached, the reason of a closure beyond 24 hours, the ratings of the last feedback and whether the city is a top-23 one.
    private const string CallRows =
        "SELECT r.*, t._24HrsReason AS Reason24, COALESCE(c.top23, 0) AS Top23, COALESCE(g.region_name, r.StateName) AS RegionName," +
        " (SELECT MIN(a.CreatedAt) FROM ticket_activity a WHERE a.TicketId = r.TicketKey AND a.TicketStatus = 3) AS ReachedAt," +
        " f.FeedBackEaseOfGettingCall AS EasyGettingCall, f.FeedBackResponseOfCallCenter AS ResponseOfCall, f.FeedBackTimelyUpdationByDealer AS TimelyUpdation," +
        " f.FeedBackTotalRepairTime AS RepairTime, f.FeedBackEosCharges AS EosCharges, f.FeedBackOverAllExperience AS OverAllExperience" +
        " FROM ticket_report r JOIN ticket t ON t.TicketId = r.TicketKey LEFT JOIN city c ON lower(c.city_name) = lower(r.CityName)" +
        " LEFT JOIN state s ON lower(s.state_alias) = lower(r.StateName) LEFT JOIN region g ON g.region_id = s.region_id" +
        " LEFT JOIN ticket_feedback f ON f.Id = (SELECT MAX(Id) FROM ticket_feedback WHERE TicketId = r.TicketKey)" +
        " WHERE r.CreatedAt BETWEEN @p0 AND @p1 AND (@p2 = '' OR lower(r.StateName) = lower(@p2)) AND (@p3 = '' OR lower(r.CityName) = lower(@p3))" +
        " AND (@p4 = '' OR r.DealerId = @p4) ORDER BY r.CreatedAt, r.TicketKey";

    private class Call
    {
        public Dictionary<string, object> Row;
        public DateTime Created;
        public DateTime? Closed, Reached;
        public string this[string key] => Row.TryGetValue(key, out var value) && value != null ? value.ToString().Trim() : "";
        public string Product => Products.TryGetValue(this["VehicleTagging"], out var product) ? product : "";
        public double? Hours => Closed == null ? null : (Closed - Created).Value.TotalHours;
        public bool Within24 => Hours <= 24;
        public bool Beyond24 => Hours > 24;
        public bool Top23 => this["Top23"] == "1";
        public int? Rating(string question) => int.TryParse(this[question], out var rating) ? rating : null;
    }

    public static void Register()
    {
        Yearly("EosCallCount", req => Reply(req, ("EosList", ByMonth(req, "MonthName", (row, calls) =>
        {
            row["NoOfCalls"] = calls.Count;
            foreach (var top in new[] { true, false })
            {
                var these = calls.Where(c => c.Top23 == top).ToList();
                string name = top ? "Top23" : "NonTop23";
                row[name + "Reach2Hrs"] = these.Count(c => c.Reached != null && (c.Reached - c.Created).Value.TotalHours <= 2);
                row["Art" + name] = these.Any(c => c.Hours != null) ? Math.Round(these.Where(c => c.Hours != null).Average(c => c.Hours.Value), 1) : 0;
                row[name + "CallsClosed24Hrs"] = these.Count(c => c.Within24);
            }
        }))));
        Yearly("HdBusLmdContribution", req => Reply(req, ("HdLmdBusContributionList", ByMonth(req, "MonthName", (row, calls) =>
        {
            row["TotalCalls"] = calls.Count;
            foreach (var product in Products.Values)
            {
                row[product + "Calls"] = calls.Count(c => c.Product == product);
                Share(row, product + "Per", calls.Count(c => c.Product == product), calls.Count);
            }
        })), ("HdLmdBusclosedList", ByMonth(req, "MonthName", (row, calls) =>
        {
            foreach (var product in Products.Values)
            {
                var closed = calls.Where(c => c.Product == product && c.Closed != null).ToList();
                row[product + "WithIn24Hrs"] = closed.Count(c => c.Within24);
                row[product + "Beyond24Hrs"] = closed.Count(c => c.Beyond24);
                row[product + "Total"] = closed.Count;
                Share(row, product + "WithIn24HrsPer", closed.Count(c => c.Within24), closed.Count);
            }
        }))));
        Yearly("DealerWiseCallDetails", req => Reply(req, ("DealerWiseCallDetailList", ByDealer(req, (row, calls) =>
        {
            foreach (var product in Products.Values.Append("Total"))
            {
                var these = calls.Where(c => product == "Total" || c.Product == product).ToList();
                row[product + "Call"] = these.Count;
                row[product + "CallWithIn24Hrs"] = these.Count(c => c.Within24);
                Share(row, product + "CallWithIn24HrsPer", these.Count(c => c.Within24), these.Count);
            }
        }))));
        Yearly("ReasonCallClosedBeyond24Hrs", req => Reply(req, ("ReasonCallClosedBeyond24HrsList", ByDealer(req, (row, calls) =>
            Tally(row, calls.Where(c => c.Beyond24), c => c["Reason24"], Reasons24, "Total")))));
        Yearly("TimeslotClosure", req => Reply(req, ("TimeSlotClouserDetailList", ByMonth(req, "TimeSlot", (row, calls) =>
        {
            var closed = calls.Where(c => c.Closed != null).ToList();
            var slots = new[] { "Less24Hrs", "Calls24HrsTo48Hrs", "Calls48HrsTo72Hrs", "Calls72HrsTo96Hrs", "Greater96Hrs" };
            // A closure falls in the slot of the (started) day it took: up to 24 hours, 24 to 48, ... beyond 96.
            for (int i = 0; i < slots.Length; i++)
            {
                int count = closed.Count(c => Math.Min(4, Math.Max(0, (int)Math.Ceiling(c.Hours.Value / 24) - 1)) == i);
                row[slots[i]] = count;
                row[slots[i] + "Per"] = Percent(count, closed.Count);
            }
            row["GrandTotal"] = closed.Count;
        }))));
        Yearly("TollFreeNo", req => Reply(req, ("EosTollFreeCallSource", ByMonth(req, "MonthName", (row, calls) =>
            Tally(row, calls, c => c["TollFreeeNoSource"], Sources, "GrandTotal")))));
        // Calls lost to the customer, by region: why, and how many in the months the report has columns for.
        Yearly("OpportunityLoss", req => Reply(req, ("EosOpportunityLoss", Calls(req, 0).Where(c => c["OpportunityLost"].Trim('-', ' ') != "")
            .GroupBy(c => c["RegionName"]).Select(region =>
            {
                var row = new Dictionary<string, object> { ["Region"] = region.Key };
                Tally(row, region, c => c["OpportunityLost"], Losses, "GrandTotal");
                foreach (var (month, name) in new[] { (6, "June"), (7, "July"), (8, "Aug"), (9, "Sep"), (10, "Oct"), (11, "Nov") })
                    row[name] = region.Count(c => c.Created.Month == month);
                return row;
            }).ToList())));
        // The feedback of the range and of the year before: how many answers were good (4-5), average (3) or poor
        // (1-2) a month, and the month's average overall experience.
        Yearly("CallFeedbackRating", req => Reply(req, ("CurrentYearEosFeedback", Feedback(req, 0)), ("PreviousYearEosFeedback", Feedback(req, 1)),
            ("CurrentYearEosFeedbackRating", Rating(req, 0)), ("PreviousYearEosFeedbackRating", Rating(req, 1))));
        Yearly("HdLmdCallClosure", req => Reply(req, ("HdLmdBusCallCLoser", Products.Select(product =>
        {
            var closed = Calls(req, 0).Where(c => c.Product == product.Value && c.Closed != null).ToList();
            var row = new Dictionary<string, object> { ["Product"] = product.Key, ["TotalCallCount"] = closed.Count,
                ["CallCountLess24Hrs"] = closed.Count(c => c.Within24), ["CallCountBeyond24Hrs"] = closed.Count(c => c.Beyond24) };
            Share(row, "CallPercentageLess24Hrs", closed.Count(c => c.Within24), closed.Count);
            Share(row, "CallPercentageBeyond24Hrs", closed.Count(c => c.Beyond24), closed.Count);
            return row;
        }).ToList())));
        Yearly("CallClosureMoreThan24", req => Reply(req, ("ReasonWiseCallClosedBeyond24Hrs", Calls(req, 0).Where(c => c.Beyond24)
            .GroupBy(c => c["Reason24"] == "" ? "Not given" : c["Reason24"]).Select(reason => new Dictionary<string, object>
            {
                ["Reason"] = reason.Key, ["HD"] = reason.Count(c => c.Product == "Hd"), ["Buses"] = reason.Count(c => c.Product == "Bus"), ["LMD"] = reason.Count(c => c.Product == "Lmd"),
            }).ToList())));
        // Each decline in the range: when, which ticket, why, and the dealer (and van) that declined it.
        Yearly("DeclinedCalls", req =>
        {
            var (from, to) = Range(req, 0);
            return Reply(req, ("DeclinedReportsDealerWise", Db.Query(
                "SELECT " + Day("x.CreatedAt") + " AS CreationDate, strftime('%H:%M:%S', x.CreatedAt) AS CreationTime, r.ticketid_alias AS TicketIdAlias," +
                " r.VehicleRegistrationNo AS VehicleRegNo, r.VehicleTagging AS VehicleModelTag, x.Reason AS DeclinedReason, d.dealer_name AS DealerName," +
                " d.dealer_id AS DealerId, o.organization_name AS Organization, e.name AS ServiceEngg, v.registration_no AS VanRegNo" +
                " FROM ticket_decline x JOIN ticket_report r ON r.TicketKey = x.TicketId LEFT JOIN van v ON x.AssignedTo = 'van' AND CAST(v.id AS TEXT) = x.AssignedToUserId" +
                " LEFT JOIN service_engineer e ON e.id = v.service_engineer_id LEFT JOIN _dealer d ON d.id = v.dealer_id OR (x.AssignedTo <> 'van' AND d.dealer_id = x.AssignedToUserId)" +
                " LEFT JOIN organization_organization o ON o.id = d.organization_id WHERE x.CreatedAt BETWEEN @p0 AND @p1 AND (@p2 = '' OR lower(r.StateName) = lower(@p2))" +
                " AND (@p3 = '' OR lower(r.CityName) = lower(@p3)) AND (@p4 = '' OR d.dealer_id = @p4) ORDER BY x.CreatedAt, x.Id",
                Iso(from), Iso(to), req["state"].Trim(), req["city"].Trim(), req["DealerId"].Trim())));
        });

        // The KAM and fleet-manager tickets open or closed in the dates sent (none: every one); count counts the closed ones, as only
        // the closed tickets' report asks for it.
        Routes.Add("POST", "Api/Ticket", "kam&TicketType", true, req =>
        {
            var type = req.QueryFields["TicketType"].ToLowerInvariant();
            if (Date(req["ToDate"]).Year <= 1)
                (req.Fields["FromDate"], req.Fields["ToDate"]) = ("01-Jan-1900", "31-Dec-9999");
            var (where, args) = ReportEndpoints.Where(req, type == "count" ? "close" : type);
            var count = (long)Db.Scalar("SELECT COUNT(*) FROM kam_ticket_report" + where, args.ToArray());
            return new { Status = "1", Message = "", TicketCount = count, TicketList = type == "count" ? new() : ReportEndpoints.Rows("kam_ticket_report", req, where, args) };
        });
        // The drafts not cancelled of a KAM user's or fleet manager's vehicle or number.
        Routes.Add("POST", "Api/Ticket", "dummyticket&Ticket&TicketType", true, _ => new
        {
            Status = "1", Message = "", DummyTicketList = Db.Query("SELECT * FROM (SELECT d.*, d.DummyTicketId AS DummyId, CAST(d.DummyTicketId AS TEXT) AS TicketId," +
                " s.alias AS TicketStatusAlias, d.TollFreeeNoSource AS TollFreeNoSource, (SELECT k.Name FROM kam_contact k WHERE k.Reg = upper(d.VehicleRegisterNumber)" +
                " OR k.Mobile = d.CustomerContactNo ORDER BY k.Rank DESC LIMIT 1) AS CustomerName FROM draft_ticket d LEFT JOIN ticket_status s ON s.id = d.TicketStatus" +
                " WHERE d.CancelledAt IS NULL) WHERE CustomerName IS NOT NULL ORDER BY DummyId DESC"),
        });
        Routes.Add("POST", "Api/Report", "TicketType", true, req =>
        {
            var (where, args) = ReportEndpoints.Where(req, req.QueryFields["TicketType"].ToLowerInvariant());
            return new[] { new { Status = "1", Message = "", TicketScoreList = ReportEndpoints.Rows("ticket_score", req, where, args) } };
        });
        Routes.Add("POST", "Api/Report", "ReportType&CompareData", true, Scores);
    }

    private static void Yearly(string name, Func<Req, object> handler) => Routes.Add("POST", "Api/Report/" + name, "", true, handler);

    private static DateTime Date(string text) =>
        DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time) ? time : DateTime.MinValue;

    private static string Iso(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    private static DateTime? Time(object text) => text is string s && s != "" ? Date(s) : null;

    private static string Day(string column) =>
        "strftime('%d-', " + column + ") || substr('JanFebMarAprMayJunJulAugSepOctNovDec', strftime('%m', " + column + ") * 3 - 2, 3) || strftime('-%Y', " + column + ")";

    // FromDate to the end of ToDate's day (the actions send midnight of 31 December), years back when asked.
    private static (DateTime from, DateTime to) Range(Req req, int yearsBack) =>
        (Date(req["FromDate"]).Date.AddYears(-yearsBack), Date(req["ToDate"]).Date.AddYears(-yearsBack).AddDays(1).AddSeconds(-1));

    private static List<Call> Calls(Req req, int yearsBack)
    {
        var (from, to) = Range(req, yearsBack);
        return Db.Query(CallRows, Iso(from), Iso(to), req["state"].Trim(), req["city"].Trim(), req["DealerId"].Trim()).Select(row => new Call
        {
            Row = row, Created = Date((string)row["CreatedAt"]), Closed = Time(row["ClosedAt"]), Reached = new[] { Time(row["ReachedAt"]), Time(row["VanReachedPunchTime"]) }.Min(),
        }).ToList();
    }

    private static string MonthName(DateTime month) => month.ToString("MMM yyyy", CultureInfo.InvariantCulture);

    // One row a month of the range, named in the column given and filled from the month's calls.
    private static List<Dictionary<string, object>> ByMonth(Req req, string column, Action<Dictionary<string, object>, List<Call>> fill, int yearsBack = 0)
    {
        var (from, to) = Range(req, yearsBack);
        var calls = Calls(req, yearsBack);
        var rows = new List<Dictionary<string, object>>();
        for (var month = new DateTime(from.Year, from.Month, 1); month <= to; month = month.AddMonths(1))
        {
            var row = new Dictionary<string, object> { [column] = MonthName(month) };
            fill(row, calls.Where(c => c.Created.Year == month.Year && c.Created.Month == month.Month).ToList());
            rows.Add(row);
        }
        return rows;
    }

    // One row a dealer that has calls in the range.
    private static List<Dictionary<string, object>> ByDealer(Req req, Action<Dictionary<string, object>, List<Call>> fill) =>
        Calls(req, 0).GroupBy(c => c["DealerDealerName"]).OrderBy(g => g.Key).Select(dealer =>
        {
            var row = new Dictionary<string, object> { ["DealerName"] = dealer.Key };
            fill(row, dealer.ToList());
            return row;
        }).ToList();

    // Counts the calls in the column their value falls in (else Other), and all of them in the total column.
    private static void Tally(Dictionary<string, object> row, IEnumerable<Call> calls, Func<Call, string> value, (string column, string[] names)[] columns, string total)
    {
        foreach (var column in columns.Select(c => c.column).Append("Other"))
            row[column] = 0;
        foreach (var call in calls)
        {
            var name = Regex.Replace(value(call).ToLowerInvariant(), "[^a-z0-9]", "");
            var column = columns.FirstOrDefault(c => name != "" && c.names.Any(name.EndsWith)).column ?? "Other";
            row[column] = (int)row[column] + 1;
        }
        row[total] = calls.Count();
    }

    private static double Percent(int part, int whole) => whole == 0 ? 0 : Math.Round(100.0 * part / whole, 1);

    // A share as a number (for charts) and, under the name ending in _, as the text the workbook shows.
    private static void Share(Dictionary<string, object> row, string name, int part, int whole)
    {
        row[name] = Percent(part, whole);
        row[name + "_"] = Percent(part, whole).ToString(CultureInfo.InvariantCulture) + "%";
    }

    private static List<Dictionary<string, object>> Feedback(Req req, int yearsBack) => Calls(req, yearsBack)
        .Where(c => Questions.Any(q => c.Rating(q) != null)).GroupBy(c => MonthName(c.Created))
        .SelectMany(month => new[] { ("Good (4-5)", 4, 5), ("Average (3)", 3, 3), ("Poor (1-2)", 1, 2) }.Select(band =>
        {
            var row = new Dictionary<string, object> { ["MonthName"] = month.Key, ["Category"] = band.Item1 };
            foreach (var question in Questions)
                row[question] = month.Count(c => c.Rating(question) >= band.Item2 && c.Rating(question) <= band.Item3);
            return row;
        })).ToList();

    private static List<Dictionary<string, object>> Rating(Req req, int yearsBack) => ByMonth(req, "MonthName", (row, calls) =>
    {
        var rated = calls.Select(c => c.Rating("OverAllExperience")).Where(r => r != null).ToList();
        row["Eos"] = rated.Count == 0 ? 0 : Math.Round(rated.Average(r => r.Value), 1);
    }, yearsBack);

    private static Dictionary<string, object> Reply(Req req, params (string name, object rows)[] lists)
    {
        var reply = new Dictionary<string, object>
        {
            ["UserId"] = req["UserId"], ["FromDate"] = req["FromDate"], ["ToDate"] = req["ToDate"], ["State"] = req["state"], ["City"] = req["city"],
            ["DealerId"] = req["DealerId"], ["Status"] = "1", ["Message"] = "",
        };
        foreach (var (name, rows) in lists)
            reply[name] = rows;
        return reply;
    }

    private const string VanCard =
        "SELECT CAST(v.id AS TEXT) AS VanId, v.alias AS VanAlias, v.city AS VanCity, v.state AS VanState, v.model_name AS VanModel, v.registration_no AS VanRegisteredAs," +
        " e.name AS ServiceEngineerName, e.alias AS ServiceEngineerAlias, e.contact_number AS ServiceEngineerContactNumber, " + DealerColumns +
        " FROM van v JOIN _dealer d ON d.id = v.dealer_id LEFT JOIN service_engineer e ON e.id = v.service_engineer_id" +
        " LEFT JOIN organization_organization o ON o.id = d.organization_id WHERE CAST(v.id AS TEXT) = @p0";
    private const string DealerColumns = "d.dealer_id AS DealerId, d.dealer_name AS DealerName, d.city AS DealerCity, d.state AS DealerState," +
        " d.contact_no AS DealerContactNumber, CAST(o.id AS TEXT) AS OrganizationId, o.organization_name AS OrganizationName";

    // The scores of vans (by id) or dealers (by S-code): all of them over every closed ticket (allvanscore,
    // alldealerscore), or those asked for over the tickets closed month by month from FromDate to ToDate.
    private static object Scores(Req req)
    {
        var type = req["ReportType"].ToLowerInvariant();
        string key = type.Contains("van") ? "VanId" : "DealerId";
        bool all = type.StartsWith("all");
        var (from, to) = all ? (DateTime.MinValue, DateTime.MaxValue) : Range(req, 0);
        var closed = Db.Query("SELECT " + key + " AS Owner, ClosedAt, CAST(Score AS INTEGER) AS Score FROM ticket_score WHERE ClosedAt BETWEEN @p0 AND @p1" +
            " AND " + key + " IS NOT NULL ORDER BY ClosedAt", Iso(from), Iso(to));
        var ids = all ? closed.Select(t => (string)t["Owner"]).Distinct() : req[key].Split(',').Select(id => id.Trim()).Where(id => id != "");
        var cards = new List<Dictionary<string, object>>();
        foreach (var id in ids)
        {
            var card = Db.Query(key == "VanId" ? VanCard : "SELECT " + DealerColumns + " FROM _dealer d LEFT JOIN organization_organization o ON o.id = d.organization_id WHERE d.dealer_id = @p0", id).FirstOrDefault();
            if (card == null)
                continue;
            var mine = closed.Where(t => (string)t["Owner"] == id).ToList();
            card["Score"] = Mean(mine);
            card["RecordDate"] = mine.Count == 0 ? "" : Date((string)mine.Last()["ClosedAt"]).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            card["dealerScoreCard"] = mine.GroupBy(t => MonthName(Date((string)t["ClosedAt"]))).Select(m => new { RecordDate = m.Key, Score = Mean(m) }).ToList();
            cards.Add(card);
        }
        var months = new List<DateTime>();
        for (var month = new DateTime(from.Year, from.Month, 1); !all && month <= to; month = month.AddMonths(1))
            months.Add(month);
        return new
        {
            Status = "1", Message = "", ReportType = req["ReportType"], ClosedTicketList = cards, EosScoreCardModel = cards,
            dates = months.Select(MonthName).ToList(),
            score = months.Select(m => cards.Select(card => Mean(closed.Where(t => (string)t["Owner"] == (string)card[key] && Date((string)t["ClosedAt"]) is var at
                && at.Year == m.Year && at.Month == m.Month))).ToList()).ToList(),
        };
    }

    private static string Mean(IEnumerable<Dictionary<string, object>> tickets) =>
        tickets.Any() ? Math.Round(tickets.Average(t => Convert.ToDouble(t["Score"]))).ToString(CultureInfo.InvariantCulture) : "";
}
