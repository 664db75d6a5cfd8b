using System.Text.RegularExpressions;

using static BackEnd.Answers;

namespace BackEnd;

/// <summary>Master data: reasons, vehicle models, organisations, dealers with their vans, owners with their vehicles.</summary>
public static class InventoryEndpoints
{


    /// <summary>Every reason of every type (Api/global?Type=all).</summary>
    public static List<Dictionary<string, object>> Reasons() => Db.Query(
        "SELECT r.id AS Id, r.reason_name AS ReasonName, r.reason_alias AS ReasonAlias, r.type_id AS TypeId, t.type_alias AS TypeAlias, r.is_deleted AS IsDeleted " +
        "FROM reason r JOIN reason_type t ON t.type_id = r.type_id WHERE r.is_deleted = 0 ORDER BY t.type_alias, r.id");

    /// <summary>The reason types (Api/Global?Type=dropdown).</summary>
    public static List<Dictionary<string, object>> ReasonTypes() => Db.Query(
        "SELECT type_id AS TypeId, type_alias AS TypeAlias FROM reason_type ORDER BY type_alias");

    /// <summary>The rows of an indexed form list (VanList[0].VanAlias, ...), in index order.</summary>
    private static List<Req> Rows(Req req, string list)
    {
        var rows = new SortedDictionary<int, Req>();
        foreach (var pair in req.Fields)
        {
            var match = Regex.Match(pair.Key, "^" + list + @"\[(\d+)\]\.(.+)$", RegexOptions.IgnoreCase);
            if (!match.Success)
                continue;
            int index = int.Parse(match.Groups[1].Value);
            if (!rows.ContainsKey(index))
                rows[index] = new Req();
            rows[index].Fields[match.Groups[2].Value] = pair.Value;
        }
        return rows.Values.ToList();
    }

    /// <summary>The fields of a prefixed group (OwnerModel.CustomerId, ...).</summary>
    private static Req Group(Req req, string prefix)
    {
        var group = new Req();
        foreach (var pair in req.Fields.Where(p => p.Key.StartsWith(prefix + ".", StringComparison.OrdinalIgnoreCase)))
            group.Fields[pair.Key[(prefix.Length + 1)..]] = pair.Value;
        return group;
    }


    public static void Register()
    {
        RegisterReasonsAndModels();
        RegisterDealers();
        RegisterOwners();
    }

    private static void RegisterReasonsAndModels()
    {
        // Insert (Id "null"), update, or soft delete (IsDeleted): Status 1 added, 2 updated, 3 deleted.
        Routes.Add("POST", "Api/Global", "UpdateReason", true, req =>
        {
            long? id = req.Long("Id");
            string name = req["ReasonName"].Trim();
            if (req.Bool("IsDeleted"))
                return Db.Exec("UPDATE reason SET is_deleted = 1 WHERE id = @p0 AND is_deleted = 0", id) == 1
                    ? new { Status = 3, Message = "Reason deleted", Id = id } : Fail("Reason not found");
            if (name == "")
                return Fail("Reason name is required");
            if (Db.Scalar("SELECT 1 FROM reason_type WHERE type_id = @p0", req.Long("TypeId")) == null)
                return Fail("Unknown reason type");
            if (Db.Scalar("SELECT 1 FROM reason WHERE type_id = @p0 AND lower(reason_name) = lower(@p1) AND is_deleted = 0 AND id IS NOT @p2", req.Long("TypeId"), name, id) != null)
                return Fail("Reason " + name + " already exists");
            if (id == null)
            {
                Db.Exec("INSERT INTO reason (reason_name, reason_alias, type_id) VALUES (@p0, @p1, @p2)", name, req["ReasonAlias"], req.Long("TypeId"));
                return new { Status = 1, Message = "Reason added", Id = (long?)Db.LastId() };
            }
            return Db.Exec("UPDATE reason SET reason_name = @p0, reason_alias = @p1, type_id = @p2 WHERE id = @p3 AND is_deleted = 0", name, req["ReasonAlias"], req.Long("TypeId"), id) == 1
                ? new { Status = 2, Message = "Reason updated", Id = id } : Fail("Reason not found");
        });

        // The vehicle models, deleted ones included (the callers leave those out).
        Routes.Add("GET", "Api/Global", "Global&VehicleType", false, _ => Db.Query(
            "SELECT vehicle_type_id AS VehicleTypeId, vehicle_type_name AS VehicleTypeName, vehicle_type_tagging AS VehicleTypeTagging, default_sla AS DefaultSla, " +
            "vehicle_type_id AS VehicleModelCode, vehicle_type_id AS VehicleTypeModelNumber, is_deleted AS Archieve, " +
            "is_deleted AS IsDeleted, udan_vehicle_product_id AS udanVehicleProductId, udan_vehicle_product_name AS udanVehicleProductName FROM vehicle_model ORDER BY vehicle_type_name"));

        // Insert or update a vehicle model; Status 2 when an inserted code already exists.
        Routes.Add("POST", "Api/Global", "Global&VehicleType", true, req =>
        {
            string code = req["VehicleTypeId"].Trim(), tagging = req["VehicleTypeTagging"].Trim();
            string name = req["VehicleTypeName"].Trim() == "" ? code : req["VehicleTypeName"].Trim();
            if (code == "" || tagging == "")
                return Fail("Vehicle model and product variant are required");
            if (!req["Operation"].Equals("update", StringComparison.OrdinalIgnoreCase))
            {
                if (Db.Scalar("SELECT 1 FROM vehicle_model WHERE lower(vehicle_type_id) = lower(@p0)", code) != null)
                    return Answer("2", "Vehicle model " + code + " already exists");
                Db.Exec("INSERT INTO vehicle_model (vehicle_type_id, vehicle_type_name, vehicle_type_tagging, is_deleted, udan_vehicle_product_id, udan_vehicle_product_name) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", code, name, tagging, req.Bool("IsDeleted"), req["udanVehicleProductId"], req["udanVehicleProductName"]);
                return Answer("1", "Vehicle model added");
            }
            return Db.Exec("UPDATE vehicle_model SET vehicle_type_name = @p1, vehicle_type_tagging = @p2, is_deleted = @p3, udan_vehicle_product_id = @p4, udan_vehicle_product_name = @p5 " +
                "WHERE vehicle_type_id = @p0", code, name, tagging, req.Bool("IsDeleted"), req["udanVehicleProductId"], req["udanVehicleProductName"]) == 1
                ? Answer("1", "Vehicle model updated") : Fail("Vehicle model " + code + " not found");
        });

        // The organisation chart: each organisation with its chain of ids from the root, its depth and its parent's id.
        Routes.Add("POST", "Api/Global", "Global&Organization", false, _ => Db.Query(
            "WITH RECURSIVE tree(id, path, depth) AS (SELECT id, CAST(id AS TEXT), 0 FROM organization_organization WHERE parent_id IS NULL " +
            "UNION ALL SELECT o.id, t.path || '.' || o.id, t.depth + 1 FROM organization_organization o JOIN tree t ON o.parent_id = t.id) " +
            "SELECT o.id AS Id, o.organization_name AS OrganizationName, o.alias AS Alias, o.city AS City, o.state AS State, o.country AS Country, " +
            "o.description AS Description, t.path AS Path, CAST(t.depth AS TEXT) AS Depth, o.color AS Color, o.region AS Region, CAST(o.parent_id AS TEXT) AS Parent " +
            "FROM tree t JOIN organization_organization o ON o.id = t.id ORDER BY t.path"));
    }

    private const string DealerColumns =
        "d.dealer_id AS DealerId, d.dealer_id AS NewDealerId, d.dealer_name AS DealerDealerName, d.dealer_name AS DealerName, " +
        "d.organization_id AS DealerOrganizationId, d.organization_id AS OrganizationId, d.state AS DealerState, d.city AS DealerCity, " +
        "d.latitude AS DealerDealerDefaultLattitude, d.longitude AS DealerDealerDefaultLongitude, d.latitude AS DealerDefaultLatitude, " +
        "d.longitude AS DealerDefaultLongitude, d.contact_no AS DealerContactNo, d.is_deleted AS IsDeleted";

    private static void RegisterDealers()
    {
        // The dealers, by state and city name when given.
        Routes.Add("POST", "Api/Global", "dealer&dealer1&dealer2&dealer3", true, req => Db.Query(
            "SELECT " + DealerColumns + " FROM _dealer d WHERE (@p0 = '' OR lower(d.state) = lower(@p0)) AND (@p1 = '' OR lower(d.city) = lower(@p1)) ORDER BY d.dealer_name",
            req["DealerStateParam"], req["DealerCityParam"]));

        // One dealer with its vans (get), insert, update or delete (insert/update), or a duplicate check of a
        // dealer contact number (dealer) or of a van registration number (any other value).
        Routes.Add("POST", "Api/Dealer", "DealerDetail", true, req => req["DealerDetail"].ToLowerInvariant() switch
        {
            "get" => DealerDetail(req["DealerId"]),
            "insert" => SaveDealer(req, true),
            "update" => SaveDealer(req, false),
            "dealer" => Exists("SELECT 1 FROM _dealer WHERE is_deleted = 0 AND @p0 <> '' AND @p0 IN (contact_no, contact_no2)", req["DealerContactNo"]),
            _ when UserEndpoints.DealerDetail.TryGetValue(req["DealerDetail"], out var handler) => handler(req),
            _ => Exists("SELECT 1 FROM van WHERE lower(registration_no) = lower(@p0)", req["DealerContactNo"]),
        });

        // Whether an S-code is taken: Status 2 when it is.
        Routes.Add("POST", "Api/Dealer", "Dealer&DealerExistOrNot", true, req =>
            Exists("SELECT 1 FROM _dealer WHERE lower(dealer_id) = lower(@p0)", req["DealerCode"].Trim()));

        // Whether a service engineer of a van already has the contact number.
        Routes.Add("POST", "Api/Dealer", "UserType&UserType2", true, req => Exists(
            "SELECT 1 FROM van v JOIN service_engineer s ON s.id = v.service_engineer_id WHERE v.is_deleted = 0 AND s.contact_number = @p0", req["VanContactNo"]));

        // Frees the device licence held under an IMEI or licence key: Status 0 when none holds it.
        Routes.Add("POST", "Api/Global", "IMEI&ReleaseIMEI1&ReleaseIMEI2&ReleaseIMEI3&ReleaseIMEI4&ReleaseIMEI5&ReleaseIMEI6&ReleaseIMEI7", true, req =>
            Db.Exec("UPDATE service_engineer SET imei_number = NULL, license_key = NULL WHERE @p0 <> '' AND @p0 IN (imei_number, license_key)", req["IMEI"].Trim()) > 0
                ? Answer("1", req["IMEI"] + " released") : Fail("License No. Not Found"));
    }

    /// <summary>Status 2 when the query finds a row, 1 when it does not.</summary>
    private static object Exists(string sql, string value) =>
        Db.Scalar(sql, value) != null ? Answer("2", "Already exists") : Answer("1", "Not found");

    private static object DealerDetail(string dealerId)
    {
        var dealer = Db.Query("SELECT " + DealerColumns + ", d.id AS Key, o.organization_name AS DealerOrganizationName FROM _dealer d " +
            "LEFT JOIN organization_organization o ON o.id = d.organization_id WHERE d.dealer_id = @p0", dealerId).FirstOrDefault();
        if (dealer == null)
            return Fail("Dealer not found");
        dealer["VanList"] = Db.Query(
            "SELECT CAST(v.id AS TEXT) AS VanId, v.alias AS VanAlias, v.latitude AS VanDefaultLatitude, v.longitude AS VanDefaultLongitude, v.model_name AS VanModelName, " +
            "v.registration_no AS VanRegistrationNo, v.city AS VanCity, v.state AS VanState, v.visited_inter_state AS VanIsVisitedInterState, v.is_deleted AS IsDeletedVan, " +
            "CAST(s.id AS TEXT) AS ServiceEngineerId, s.alias AS ServiceEngineerAlias, s.name AS ServiceEngineerName, s.contact_number AS ServiceEngineerContactNumber, " +
            "s.imei_number AS ServiceEngineerImeiNumber, s.license_key AS ServiceEngineerApplicationLicenseKey, coalesce(s.mobile_application_blocked, 0) AS ServiceEngineerMobileApplicationBlocked, " +
            "coalesce(s.device_alias, 0) AS ServiceEngineerDeviceAlias FROM van v LEFT JOIN service_engineer s ON s.id = v.service_engineer_id WHERE v.dealer_id = @p0 ORDER BY v.id",
            dealer["Key"]);
        dealer.Remove("Key");
        dealer["Status"] = "1";
        return dealer;
    }

    /// <summary>Writes a dealer and its vans with their service engineers; a van row left blank is skipped.</summary>
    private static object SaveDealer(Req req, bool insert)
    {
        string code = req["DealerId"].Trim(), name = req["DealerDealerName"].Trim();
        var key = Db.Scalar("SELECT id FROM _dealer WHERE lower(dealer_id) = lower(@p0)", code);
        if (insert && key != null)
            return Answer("3", "Dealer Id Already Exist");
        if (!insert && key == null)
            return Fail("Dealer " + code + " not found");
        if (!insert && req.Bool("IsDeleted"))
        {
            Db.Exec("UPDATE _dealer SET is_deleted = 1 WHERE id = @p0", key);
            Db.Exec("UPDATE van SET is_deleted = 1 WHERE dealer_id = @p0", key);
            return Answer("2", "Dealer deleted");
        }
        if (code == "" || name == "")
            return Fail("Dealer SCode and dealer name are required");
        var vans = Rows(req, "VanList").Where(v => v["VanId"] != "" || v["VanAlias"] != "" || v["VanRegistrationNo"] != "").ToList();
        var registrations = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var van in vans)
        {
            string registration = van["VanRegistrationNo"].Trim();
            if (registration == "" || van["VanAlias"].Trim() == "")
                return Fail("Van name and registration no. are required");
            if (!registrations.Add(registration) || Db.Scalar("SELECT 1 FROM van WHERE lower(registration_no) = lower(@p0) AND id IS NOT @p1", registration, van.Long("VanId")) != null)
                return Fail("Van registration no. " + registration + " is already exist.");
        }
        if (insert)
        {
            Db.Exec("INSERT INTO _dealer (dealer_id, dealer_name) VALUES (@p0, @p1)", code, name);
            key = Db.LastId();
        }
        Db.Exec("UPDATE _dealer SET dealer_name = @p1, organization_id = @p2, state = @p3, city = @p4, latitude = @p5, longitude = @p6, contact_no = @p7 WHERE id = @p0",
            key, name, req.Long("DealerOrganizationId"), req["DealerState"], req["DealerCity"], req["DealerDealerDefaultLattitude"], req["DealerDealerDefaultLongitude"], req["DealerContactNo"]);
        foreach (var van in vans)
        {
            long? engineer = van.Long("ServiceEngineerId");
            if (engineer == null && (van["ServiceEngineerName"] != "" || van["ServiceEngineerContactNumber"] != ""))
            {
                Db.Exec("INSERT INTO service_engineer (name) VALUES ('')");
                engineer = Db.LastId();
            }
            if (engineer != null)
                Db.Exec("UPDATE service_engineer SET alias = @p1, name = @p2, contact_number = @p3, license_key = @p4, mobile_application_blocked = @p5, is_deleted = @p6 WHERE id = @p0",
                    engineer, van["ServiceEngineerAlias"], van["ServiceEngineerName"], van["ServiceEngineerContactNumber"], van["ServiceEngineerApplicationLicenseKey"],
                    van.Bool("ServiceEngineerMobileApplicationBlocked"), van.Bool("IsDeletedServiceEngg"));
            if (engineer != null && van.Bool("IsVanRelease"))
                Db.Exec("UPDATE service_engineer SET imei_number = NULL, license_key = NULL WHERE id = @p0", engineer);
            long? vanId = van.Long("VanId");
            if (vanId == null)
            {
                Db.Exec("INSERT INTO van (dealer_id) VALUES (@p0)", key);
                vanId = Db.LastId();
            }
            Db.Exec("UPDATE van SET alias = @p1, registration_no = @p2, model_name = @p3, city = @p4, state = @p5, latitude = @p6, longitude = @p7, service_engineer_id = @p8, " +
                "visited_inter_state = @p9, is_deleted = @p10 WHERE id = @p0 AND dealer_id = @p11", vanId, van["VanAlias"].Trim(), van["VanRegistrationNo"].Trim(), van["VanModelName"],
                van["VanCity"], van["VanState"], van["VanDefaultLatitude"], van["VanDefaultLongitude"], engineer, van.Bool("VanIsVisitedInterState"), van.Bool("IsDeletedVan"), key);
        }
        return Answer(insert ? "1" : "2", insert ? "Dealer added" : "Dealer updated");
    }

    private const string CustomerColumns =
        "CAST(c.customer_id AS TEXT) AS CustomerId, c.customer_name AS CustomerCustomerName, c.mobile_number1 AS CustomerMobileNumber1, c.address AS CustomerAddress, " +
        "c.email_id AS CustomerEmailId, c.city AS CustomerCity, c.state AS CustomerState, c.is_kam_user AS IsKamUser";

    private static void RegisterOwners()
    {
        // One owner's details (owner=), or a page of owners (owner=hh) by state and by a text in the name, mobile number, city or a registration number.
        Routes.Add("POST", "Api/Customer", "owner", true, req => req["owner"] == "" ? OwnerDetails(req.Long("CustomerId")) : Db.Query(
            "SELECT " + CustomerColumns + ", 1 AS CustomerVehicleIsOwner, (SELECT group_concat(v.registration_number, ', ') FROM customer_vehicle o " +
            "JOIN vehicle v ON v.vehicle_id = o.vehicle_id AND v.is_deleted = 0 WHERE o.customer_id = c.customer_id AND o.is_owner = 1) AS VehicleRegistrationNumber " +
            "FROM customer c WHERE c.is_owner = 1 AND c.is_deleted = 0 AND (@p0 = '' OR c.state = @p0) AND (@p1 = '' OR c.customer_name LIKE @p4 OR c.mobile_number1 LIKE @p4 " +
            "OR c.city LIKE @p4 OR EXISTS (SELECT 1 FROM customer_vehicle o JOIN vehicle v ON v.vehicle_id = o.vehicle_id WHERE o.customer_id = c.customer_id AND v.registration_number LIKE @p4)) " +
            "ORDER BY c.customer_name, c.customer_id LIMIT @p2 OFFSET @p3",
            req["CustomerState"], req["Value"].Trim(), req.Long("Limit") ?? -1, req.Long("OffeSet") ?? 0, "%" + req["Value"].Trim() + "%"));

        // Duplicate check of a registration number (Type 1), chassis number (2) or owner mobile number (3): Type 1 when taken.
        Routes.Add("POST", "Api/Customer", "owner&type", true, req =>
        {
            string sql = req["Type"] switch
            {
                "1" => "SELECT 1 FROM vehicle WHERE is_deleted = 0 AND lower(registration_number) = lower(@p0)",
                "2" => "SELECT 1 FROM vehicle WHERE is_deleted = 0 AND lower(number_plate) = lower(@p0)",
                "3" => "SELECT 1 FROM customer WHERE is_owner = 1 AND is_deleted = 0 AND mobile_number1 = @p0",
                _ => null,
            };
            return sql != null && Db.Scalar(sql, req["CustomerId"].Trim()) != null
                ? new { Type = "1", Message = "Already exists" } : new { Type = "0", Message = "Not found" };
        });

        Routes.Add("POST", "Api/Customer", "customer&owner&vehicle", true, SaveOwner);
    }

    /// <summary>The owner (CustomerVehicleIsOwner true), then each of the owner's vehicles with each of its customers.</summary>
    private static List<Dictionary<string, object>> OwnerDetails(long? customerId)
    {
        var rows = Db.Query("SELECT " + CustomerColumns + ", 1 AS CustomerVehicleIsOwner FROM customer c WHERE c.customer_id = @p0 AND c.is_owner = 1 AND c.is_deleted = 0", customerId);
        if (rows.Count > 0)
            rows.AddRange(Db.Query(
                "SELECT " + CustomerColumns + ", 0 AS CustomerVehicleIsOwner, CAST(v.vehicle_id AS TEXT) AS VehicleId, v.registration_number AS VehicleRegistrationNumber, " +
                "v.number_plate AS VehicleNumberPlate, v.model_number AS VehicleModelNumber, v.vehicle_type AS VehicleType, coalesce(v.installation_date, '') AS VehicleInstallationDate, " +
                "m.vehicle_type_name AS CustomerVehicleModelName, m.vehicle_type_tagging AS CustomerVehicleModelTagging FROM customer_vehicle o " +
                "JOIN vehicle v ON v.vehicle_id = o.vehicle_id AND v.is_deleted = 0 JOIN customer_vehicle cv ON cv.vehicle_id = v.vehicle_id AND cv.is_owner = 0 " +
                "JOIN customer c ON c.customer_id = cv.customer_id LEFT JOIN vehicle_model m ON m.vehicle_type_id = v.model_number " +
                "WHERE o.customer_id = @p0 AND o.is_owner = 1 ORDER BY v.vehicle_id, c.customer_id", customerId));
        return rows;
    }

    private const string WriteCustomer = "UPDATE customer SET customer_name = @p1, mobile_number1 = @p2, address = @p3, email_id = @p4, city = @p5, state = @p6, is_kam_user = @p7 WHERE customer_id = @p0";

    private static void UpdateCustomer(long? id, Req c) => Db.Exec(WriteCustomer, id, c["CustomerCustomerName"].Trim(), c["CustomerMobileNumber1"].Trim(),
        c["CustomerAddress"], c["CustomerEmailId"], c["CustomerCity"], c["CustomerState"], c.Bool("IsKamUser"));

    /// <summary>Writes an owner and its vehicles (CustomerList rows, each with its customer: the owner when the row names none); a blank row is skipped.</summary>
    private static object SaveOwner(Req req)
    {
        var owner = Group(req, "OwnerModel");
        long? ownerId = owner.Long("CustomerId");
        if (ownerId != null && Db.Scalar("SELECT 1 FROM customer WHERE customer_id = @p0 AND is_owner = 1 AND is_deleted = 0", ownerId) == null)
            return Fail("Owner not found");
        if (owner.Bool("IsDeleted"))
        {
            if (ownerId == null)
                return Fail("Owner not found");
            Db.Exec("UPDATE vehicle SET is_deleted = 1 WHERE vehicle_id IN (SELECT vehicle_id FROM customer_vehicle WHERE customer_id = @p0 AND is_owner = 1)", ownerId);
            Db.Exec("UPDATE customer SET is_deleted = 1 WHERE customer_id = @p0", ownerId);
            return new { Status = "1", Message = "Owner deleted", CustomerId = "" };
        }
        string mobile = owner["CustomerMobileNumber1"].Trim();
        if (owner["CustomerCustomerName"].Trim() == "" || mobile == "")
            return Fail("Owner name and mobile no. are required");
        if (Db.Scalar("SELECT 1 FROM customer WHERE is_owner = 1 AND is_deleted = 0 AND mobile_number1 = @p0 AND customer_id IS NOT @p1", mobile, ownerId) != null)
            return Fail("The Owner Mobile No. " + mobile + " is already Exist");
        var vehicles = Rows(req, "CustomerList").Where(v => v["VehicleId"] != "" || v["VehicleRegistrationNumber"] != "" || v["VehicleNumberPlate"] != "").ToList();
        var registrations = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var vehicle in vehicles.Where(v => !v.Bool("IsDealetedVehicle")))
        {
            string registration = vehicle["VehicleRegistrationNumber"].Trim();
            if (registration == "")
                return Fail("Reg. No. is required");
            if (!registrations.Add(registration) || Db.Scalar("SELECT 1 FROM vehicle WHERE is_deleted = 0 AND lower(registration_number) = lower(@p0) AND vehicle_id IS NOT @p1",
                registration, vehicle.Long("VehicleId")) != null)
                return Fail("The Registration No. " + registration + " is already Exist");
        }
        // The owner as held (none for a new owner), which a vehicle row with no customer of its own shows as its customer.
        var held = Db.Query("SELECT " + CustomerColumns + " FROM customer c WHERE c.customer_id = @p0", ownerId).FirstOrDefault();
        if (ownerId == null)
        {
            Db.Exec("INSERT INTO customer (customer_name, is_owner) VALUES ('', 1)");
            ownerId = Db.LastId();
        }
        UpdateCustomer(ownerId, owner);
        foreach (var vehicle in vehicles)
        {
            long? vehicleId = vehicle.Long("VehicleId");
            if (vehicle.Bool("IsDealetedVehicle"))
            {
                Db.Exec("UPDATE vehicle SET is_deleted = 1 WHERE vehicle_id = @p0 AND vehicle_id IN (SELECT vehicle_id FROM customer_vehicle WHERE customer_id = @p1 AND is_owner = 1)", vehicleId, ownerId);
                continue;
            }
            if (vehicleId == null)
            {
                Db.Exec("INSERT INTO vehicle (registration_number) VALUES ('')");
                vehicleId = Db.LastId();
            }
            Db.Exec("UPDATE vehicle SET registration_number = @p1, number_plate = @p2, model_number = @p3, vehicle_type = @p4, installation_date = @p5 WHERE vehicle_id = @p0",
                vehicleId, vehicle["VehicleRegistrationNumber"].Trim().ToUpperInvariant(), vehicle["VehicleNumberPlate"].Trim(), vehicle["VehicleModelNumber"], vehicle["VehicleType"], vehicle["InstallationDate"]);
            Db.Exec("INSERT OR IGNORE INTO customer_vehicle (customer_id, vehicle_id, is_owner) VALUES (@p0, @p1, 1)", ownerId, vehicleId);
            long? customerId = vehicle.Long("CustomerId");
            // Such a row typed over (any field unlike the owner's) becomes the vehicle's own customer.
            bool ownCustomer = customerId == ownerId && held != null && (vehicle.Bool("IsKamUser") != Convert.ToBoolean(held["IsKamUser"])
                || new[] { "CustomerCustomerName", "CustomerMobileNumber1", "CustomerAddress", "CustomerEmailId", "CustomerState", "CustomerCity" }.Any(k => vehicle[k].Trim() != Convert.ToString(held[k]).Trim()));
            if ((customerId == null || ownCustomer) && vehicle["CustomerCustomerName"].Trim() != "")
            {
                if (ownCustomer)
                    Db.Exec("DELETE FROM customer_vehicle WHERE customer_id = @p0 AND vehicle_id = @p1 AND is_owner = 0", ownerId, vehicleId);
                Db.Exec("INSERT INTO customer (customer_name) VALUES ('')");
                customerId = Db.LastId();
            }
            if (customerId != null && customerId != ownerId && vehicle["CustomerCustomerName"].Trim() != "")
                UpdateCustomer(customerId, vehicle);
            Db.Exec("INSERT OR IGNORE INTO customer_vehicle (customer_id, vehicle_id, is_owner) VALUES (@p0, @p1, 0)", customerId ?? ownerId, vehicleId);
        }
        return new { Status = "1", Message = "Owner saved", CustomerId = ownerId.ToString() };
    }
}
