using System.Globalization;

using static BackEnd.Answers;

namespace BackEnd;

/// <summary>Ticket intake: vehicles by registration, chassis or engine number, their owners and customers (the customer, vehicle and
/// customer_vehicle tables of the owners pages), customer registration, and the vans and dealers nearest to a breakdown.</summary>
public static class IntakeEndpoints
{

    // A registration number compared without spaces or dashes, in upper case.
    public static string Reg(string column) => "upper(replace(replace(" + column + ", ' ', ''), '-', ''))";

    public static string Plain(string value) => value.Replace(" ", "").Replace("-", "").ToUpperInvariant();

    private static long? Vehicle(string registration) => Db.Scalar(
        "SELECT vehicle_id FROM vehicle WHERE is_deleted = 0 AND @p0 <> '' AND (" + Reg("registration_number") + " = @p0 OR " + Reg("coalesce(number_plate, '')") + " = @p0)",
        Plain(registration)) as long?;

    private const string VehicleColumns =
        "CAST(v.vehicle_id AS TEXT) AS VehicleId, v.registration_number AS VehicleRegistrationNumber, v.number_plate AS VehicleNumberPlate, v.vehicle_type AS VehicleType, " +
        "m.vehicle_type_name AS CustomerVehicleModelName, m.vehicle_type_tagging AS CustomerVehicleModelTagging";

    private const string CustomerColumns =
        "CAST(c.customer_id AS TEXT) AS CustomerId, c.customer_name AS CustomerCustomerName, c.customer_alias AS CustomerAlias, c.mobile_number1 AS CustomerMobileNumber1, " +
        "c.mobile_number2 AS CustomerMobileNumber2, c.mobile_number3 AS CustomerMobileNumber3, c.address AS CustomerAddress, c.email_id AS CustomerEmailId, " +
        "c.city AS CustomerCity, c.state AS CustomerState, c.customer_type AS CustomerType";

    private const string Links =
        " FROM customer_vehicle cv JOIN customer c ON c.customer_id = cv.customer_id AND c.is_deleted = 0 JOIN vehicle v ON v.vehicle_id = cv.vehicle_id AND v.is_deleted = 0" +
        " LEFT JOIN vehicle_model m ON m.vehicle_type_id = v.model_number";

    public static void Register()
    {
        // A vehicle by registration number.
        Routes.Add("POST", "Api/Vehicle", "", true, req => Db.Query(
            "SELECT CAST(vehicle_id AS TEXT) AS Id, registration_number AS RegistrationNo, number_plate AS VehicleNumberPlate, model_number AS ModelNumber, is_deleted AS Isdeleted, " +
            "vehicle_type AS VehicleType, installation_date AS VehicleInstallationDate, '1' AS Status FROM vehicle WHERE vehicle_id = @p0", Vehicle(req["RegistrationNo"])));

        // The vehicle and its owner as a registration registry reports them (the model under its third-party product name); Status 0 when unknown.
        Routes.Add("POST", "Api/Global", "checkRegistartionNoandGetDetail", true, req => Db.Query(
            "SELECT '1' AS Status, " + VehicleColumns + ", m.udan_vehicle_product_name AS VehicleModelNumber, v.installation_date AS InstallationDate, c.customer_name AS CustomerOwnerName, " +
            "c.mobile_number1 AS CustomerOwnerMobileNo1, c.address AS CustomerOwnerAddress, c.email_id AS CustomerOwnerEmailId, c.city AS CustomerOwnerCity, c.state AS CustomerOwnerStateName" +
            Links + " WHERE cv.is_owner = 1 AND v.vehicle_id = @p0", Vehicle(req["VehicleRegistrationNumber"])) is { Count: > 0 } rows ? rows
            : new List<object> { new { Status = "0", Message = "Vehicle " + req["VehicleRegistrationNumber"] + " not found", VehicleRegistrationNumber = req["VehicleRegistrationNumber"] } });

        // The last position and odometer known for a chassis: those of its latest ticket with a breakdown point; status 0 for an unknown chassis.
        Routes.Add("POST", "Api/Global", "Chassis_Detail", false, req => Db.Query(
            "SELECT '1' AS status, v.number_plate AS chassis_no, t.BreakdownLattitude AS latitude, t.BreakdownLongitude AS longitude, t.CreatedAt AS positionDateTime, t.OdometerReading AS odometer " +
            "FROM vehicle v LEFT JOIN ticket t ON t.TicketId = (SELECT max(TicketId) FROM ticket WHERE BreakdownLattitude IS NOT NULL AND (" + Reg("coalesce(ChassisNo, '')") + " = " +
            Reg("v.number_plate") + " OR " + Reg("coalesce(VehicleRegisterNumber, '')") + " = " + Reg("v.registration_number") + ")) WHERE v.vehicle_id = @p0",
            Vehicle(req["chassis_no"])) is { Count: > 0 } rows ? rows : new List<object> { new { status = "0", chassis_no = req["chassis_no"] } });

        // Engine numbers (of EPS vehicles) or chassis numbers (of the others) containing the text typed.
        const string search = " FROM vehicle WHERE is_deleted = 0 AND @p0 <> '' AND upper(number_plate) LIKE '%' || upper(@p0) || '%' AND (upper(coalesce(vehicle_type, '')) = 'EPS') = @p1 ORDER BY number_plate LIMIT 20";
        Routes.Add("POST", "Api/Global", "engineSearch", true, req => Db.Query(
            "SELECT number_plate AS EngineNo, number_plate AS ChassisNo, @p0 AS EngineSearch, registration_number AS VehRegNo, vehicle_type AS VehicleType, '1' AS Status" + search, req["EngineSearch"].Trim(), true));
        Routes.Add("POST", "Api/Global", "chassisSearch", true, req => Db.Query(
            "SELECT number_plate AS ChassisNo, @p0 AS ChassisSearch, registration_number AS VehRegNo, vehicle_type AS VehicleType" + search, req["ChassisSearch"].Trim(), false));

        // The odometer reading last recorded for the chassis on a ticket other than the one given.
        Routes.Add("POST", "Api/Global", "chassisSearch&getOdoMeter", true, req => new
        {
            ChassisNo = req["ChassisNo"],
            TicketID = req["TicketIdAlias"],
            OdoMeterReading = Db.Scalar("SELECT OdometerReading FROM ticket WHERE " + Reg("coalesce(ChassisNo, '')") + " = @p0 AND @p0 <> '' AND OdometerReading IS NOT NULL " +
                "AND upper(TicketIdAlias) <> upper(@p1) ORDER BY TicketId DESC LIMIT 1", Plain(req["ChassisNo"]), req["TicketIdAlias"].Trim()) as string,
            VehicleType = Db.Scalar("SELECT vehicle_type FROM vehicle WHERE vehicle_id = @p0", Vehicle(req["ChassisNo"])) as string,
            Message = "",
        });

        // The owner by mobile number, or else the owner of the vehicle, one row per vehicle owned.
        Routes.Add("POST", "Api/Customer", "customer", true, req => Db.Query(
            "SELECT " + CustomerColumns + ", " + VehicleColumns + ", CAST(c.customer_id AS TEXT) AS CustomerVehicleCustomerId, CAST(v.vehicle_id AS TEXT) AS CustomerVehicleVehicleId, " +
            "1 AS CustomerVehicleIsOwner, 1 AS InIsOwner, v.model_number AS VehicleModelNumber, v.model_number AS CustomerVehicleModelId FROM customer c " +
            "LEFT JOIN customer_vehicle cv ON cv.customer_id = c.customer_id AND cv.is_owner = 1 LEFT JOIN vehicle v ON v.vehicle_id = cv.vehicle_id AND v.is_deleted = 0 " +
            "LEFT JOIN vehicle_model m ON m.vehicle_type_id = v.model_number WHERE c.is_owner = 1 AND c.is_deleted = 0 " +
            "AND (@p0 <> '' AND c.mobile_number1 = @p0 OR @p0 = '' AND v.vehicle_id = @p1) ORDER BY v.vehicle_id",
            req["CustomerMobileNumber1"].Trim(), Vehicle(req["VehicleRegistrationNumber"])));

        // The customers (and the owner) of the vehicles with the registration number, of the customer with the mobile number, or of the ticket's vehicle.
        Routes.Add("POST", "Api/ticket", "", true, req => Db.Query(
            "SELECT " + CustomerColumns + ", " + VehicleColumns + ", c.customer_name AS CustomerName, c.mobile_number1 AS CustomerMobile1, c.mobile_number2 AS CustomerMobile2, " +
            "c.mobile_number3 AS CustomerMobile3, cv.is_owner AS CustomerVehicleIsOwnwer, v.model_number AS VehicleModelNumber, 0 AS Archieve" + Links +
            " WHERE v.vehicle_id IN (@p0, @p2) OR (@p1 <> '' AND v.vehicle_id IN (SELECT vehicle_id FROM customer_vehicle x JOIN customer y ON y.customer_id = x.customer_id WHERE y.mobile_number1 = @p1))" +
            " ORDER BY v.vehicle_id, cv.is_owner DESC, c.customer_id", Vehicle(req["VehicleRegistrationNumber"]), req["CustomerMobile1"].Trim(),
            Vehicle(Db.Scalar("SELECT VehicleRegisterNumber FROM ticket WHERE TicketId = @p0", TicketEndpoints.Find(req["TicketNo"])) as string ?? "")));

        Routes.Add("POST", "Api/Customer", "", true, AddCustomer);

        // A customer's type.
        Routes.Add("POST", "Api/Customer", "updatecustomer", true, req => Db.Exec(
            "UPDATE customer SET customer_type = @p0 WHERE customer_id = @p1 AND customer_id IN (SELECT customer_id FROM customer_vehicle WHERE vehicle_id = @p2)",
            req["CustomerModel.CustomerType"].Trim(), req.Long("CustomerModel.CustomerId"), Vehicle(req["CustomerModel.VehicleRegistrationNumber"])) == 1
            ? Answer("1", "Customer type changed") : Fail("Customer not found on vehicle " + req["CustomerModel.VehicleRegistrationNumber"]));

        // The vans and dealers of a state (all when none is given), nearest to the breakdown point first.
        Routes.Add("POST", "Api/ticket", "ticket&ticket1&ticket2&ticket3", true, Nearest);
    }


    private static long NewCustomer(Req c, string prefix, bool owner)
    {
        Db.Exec("INSERT INTO customer (customer_name, customer_alias, mobile_number1, mobile_number2, mobile_number3, address, email_id, city, state, customer_type, is_owner, is_kam_user) " +
            "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)", c[prefix + "CustomerCustomerName"].Trim(), c[prefix + "CustomerAlias"], c[prefix + "CustomerMobileNumber1"].Trim(),
            c[prefix + "CustomerMobileNumber2"], c[prefix + "CustomerMobileNumber3"], c[prefix + "CustomerAddress"], c[prefix + "CustomerEmailId"], c[prefix + "CustomerCity"],
            c[prefix + "CustomerState"], c[prefix + "CustomerType"], owner, c.Bool(prefix + "KamUser"));
        return Db.LastId();
    }

    /// <summary>A new vehicle with its owner (an owner already known by mobile number is reused) and its customer, or one more customer of a known vehicle.</summary>
    private static object AddCustomer(Req req)
    {
        string registration = Plain(req["CustomerModel.VehicleRegistrationNumber"]), mobile = req["CustomerModel.CustomerMobileNumber1"].Trim();
        string ownerName = req["OwnerModel.CustomerCustomerName"].Trim(), ownerMobile = req["OwnerModel.CustomerMobileNumber1"].Trim();
        if (registration == "")
            return Fail("Reg. No. is required");
        if (req["CustomerModel.CustomerCustomerName"].Trim() == "" || mobile == "")
            return Fail("Customer name and mobile no. are required");
        long? vehicle = Vehicle(registration), owner;
        if (vehicle != null && ownerName != "")
            return Fail("The Registration No. " + registration + " is already Exist");
        if (vehicle == null)
        {
            if (ownerName == "")
                return Fail("Vehicle " + registration + " not found");
            if (ownerMobile == "")
                return Fail("Owner name and mobile no. are required");
            owner = Db.Scalar("SELECT customer_id FROM customer WHERE is_owner = 1 AND is_deleted = 0 AND mobile_number1 = @p0", ownerMobile) as long? ?? NewCustomer(req, "OwnerModel.", true);
            Db.Exec("INSERT INTO vehicle (registration_number, number_plate, model_number, vehicle_type, installation_date) VALUES (@p0, @p1, @p2, @p3, @p4)", registration,
                req["VehicleModel.VehicleNumberPlate"].Trim().ToUpperInvariant(), req["VehicleModel.ModelNumber"], req["VehicleModel.VehicleType"], req["VehicleModel.InstallationDate"]);
            vehicle = Db.LastId();
            Db.Exec("INSERT INTO customer_vehicle (customer_id, vehicle_id, is_owner) VALUES (@p0, @p1, 1)", owner, vehicle);
        }
        else
            owner = Db.Scalar("SELECT customer_id FROM customer_vehicle WHERE vehicle_id = @p0 AND is_owner = 1", vehicle) as long?;
        if (Db.Scalar("SELECT 1" + Links + " WHERE cv.vehicle_id = @p0 AND cv.is_owner = 0 AND c.mobile_number1 = @p1", vehicle, mobile) != null)
            return Fail("The customer with mobile no. " + mobile + " is already on vehicle " + registration);
        // The owner is the customer when the mobile number is the owner's; a driver known by mobile number is reused.
        long customer = Db.Scalar("SELECT customer_id FROM customer WHERE customer_id = @p0 AND mobile_number1 = @p1", owner, mobile) as long?
            ?? Db.Scalar("SELECT customer_id FROM customer WHERE is_owner = 0 AND is_deleted = 0 AND mobile_number1 = @p0", mobile) as long? ?? NewCustomer(req, "CustomerModel.", false);
        Db.Exec("INSERT INTO customer_vehicle (customer_id, vehicle_id, is_owner) VALUES (@p0, @p1, 0)", customer, vehicle);
        return new { Status = "1", Message = "Customer added", CustomerId = customer.ToString(), VehicleRegistrationNumber = registration };
    }

    private static double? Number(object value) =>
        double.TryParse(value as string, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : null;

    /// <summary>The great-circle distance in km between two points, null when one is unknown.</summary>
    private static double? Km(double? lat1, double? lon1, double? lat2, double? lon2)
    {
        if (lat1 == null || lon1 == null || lat2 == null || lon2 == null)
            return null;
        double rad(double x) => x * Math.PI / 180;
        double a = Math.Pow(Math.Sin(rad(lat2.Value - lat1.Value) / 2), 2) + Math.Cos(rad(lat1.Value)) * Math.Cos(rad(lat2.Value)) * Math.Pow(Math.Sin(rad(lon2.Value - lon1.Value) / 2), 2);
        return Math.Round(12742 * Math.Asin(Math.Sqrt(a)), 1);
    }

    private static object Nearest(Req req)
    {
        const string open = "(SELECT count(*) FROM ticket t WHERE t.ClosedAt IS NULL AND t.AssignedTo = ";
        var rows = Db.Query(
            "SELECT CAST(v.id AS TEXT) AS DealerVanId, v.alias AS DealerVanName, v.latitude AS DealerVanLattitude, v.longitude AS DealerVanLongitude, v.city AS DealerVanCity, " +
            "v.state AS DealerVanState, CAST(e.device_alias AS TEXT) AS DeviceAlias, 'van' AS Type, d.dealer_id AS DealerSCode, e.contact_number AS DealerOrVanContactNo, " +
            open + "'van' AND t.AssignedToUserId = CAST(v.id AS TEXT)) AS NoOfAssignedTicket FROM van v JOIN _dealer d ON d.id = v.dealer_id AND d.is_deleted = 0 " +
            "LEFT JOIN service_engineer e ON e.id = v.service_engineer_id WHERE v.is_deleted = 0 AND (@p0 = '' OR lower(v.state) = lower(@p0)) UNION ALL " +
            "SELECT d.dealer_id, d.dealer_name, d.latitude, d.longitude, d.city, d.state, NULL, 'dealer', d.dealer_id, d.contact_no, " + open + "'dealer' AND t.AssignedToUserId = d.dealer_id) " +
            "FROM _dealer d WHERE d.is_deleted = 0 AND (@p0 = '' OR lower(d.state) = lower(@p0))", req["StateName"].Trim());
        double? lat = Number(req["BreakdownLattitude"]), lon = Number(req["BreakdownLongitude"]);
        foreach (var row in rows)
            row["Distance"] = Km(lat, lon, Number(row["DealerVanLattitude"]), Number(row["DealerVanLongitude"]));
        return rows.OrderBy(r => r["Distance"] == null).ThenBy(r => r["Distance"] as double?).ThenBy(r => r["DealerVanName"] as string)
            .Take((int)(req.Long("Limit") ?? int.MaxValue)).ToList();
    }
}
