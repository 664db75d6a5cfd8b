-- Schema and seed of the back-end replacement's scratch database, made fresh at each start.
-- Table and column names follow those that the application's grid filters name in the SQL
-- condition they send (organization_organization.organization_name, _dealer.dealer_name, ...).

CREATE TABLE region (region_id INTEGER PRIMARY KEY, region_name TEXT NOT NULL);
INSERT INTO region VALUES (1, 'North'), (2, 'West'), (3, 'South'), (4, 'East');

CREATE TABLE state (state_id INTEGER PRIMARY KEY, state_alias TEXT NOT NULL, region_id INTEGER REFERENCES region);
INSERT INTO state VALUES
 (1, 'Delhi', 1), (2, 'Uttar Pradesh', 1), (3, 'Maharashtra', 2), (4, 'Gujarat', 2),
 (5, 'Karnataka', 3), (6, 'Tamil Nadu', 3), (7, 'West Bengal', 4);

CREATE TABLE city (city_id INTEGER PRIMARY KEY, city_name TEXT NOT NULL, state_id INTEGER REFERENCES state);
INSERT INTO city VALUES
 (1, 'New Delhi', 1), (2, 'Lucknow', 2), (3, 'Kanpur', 2), (4, 'Agra', 2), (5, 'Mumbai', 3), (6, 'Pune', 3),
 (7, 'Nagpur', 3), (8, 'Ahmedabad', 4), (9, 'Surat', 4), (10, 'Bengaluru', 5), (11, 'Mysuru', 5),
 (12, 'Chennai', 6), (13, 'Coimbatore', 6), (14, 'Kolkata', 7);

-- Organisations form a tree through parent_id; path is the chain of ids from the root.
CREATE TABLE organization_organization (
 id INTEGER PRIMARY KEY, organization_name TEXT NOT NULL, alias TEXT, city TEXT, state TEXT, country TEXT,
 description TEXT, path TEXT, depth INTEGER, color TEXT, region TEXT, parent_id INTEGER);
INSERT INTO organization_organization VALUES
 (1, 'Norrofen India', 'NI', 'New Delhi', 'Delhi', 'India', 'Head office', '1', 0, '#1f4e79', NULL, NULL),
 (2, 'North Zone', 'NZ', 'Lucknow', 'Uttar Pradesh', 'India', 'Zone office', '1.2', 1, '#2e75b6', 'North', 1),
 (3, 'West Zone', 'WZ', 'Mumbai', 'Maharashtra', 'India', 'Zone office', '1.3', 1, '#2e75b6', 'West', 1),
 (4, 'South Zone', 'SZ', 'Bengaluru', 'Karnataka', 'India', 'Zone office', '1.4', 1, '#2e75b6', 'South', 1),
 (5, 'Pune Area', 'PA', 'Pune', 'Maharashtra', 'India', 'Area office', '1.3.5', 2, '#9dc3e6', 'West', 3);

CREATE TABLE language (id INTEGER PRIMARY KEY, language_name TEXT NOT NULL, language_alias TEXT);
INSERT INTO language VALUES (1, 'English', 'EN'), (2, 'Hindi', 'HI'), (3, 'Marathi', 'MR'), (4, 'Tamil', 'TA'),
 (5, 'Kannada', 'KN'), (6, 'Bengali', 'BN'), (7, 'Gujarati', 'GU');

-- One table holds the many short lists (toll-free sources, warranty types, reasons, ...), each a type.
CREATE TABLE reason_type (type_id INTEGER PRIMARY KEY, type_alias TEXT NOT NULL);
INSERT INTO reason_type VALUES
 (1, 'TollFree'), (2, 'warranty'), (3, 'OpportunityLost'), (4, 'ClosedTicketReason'),
 (5, 'delayedreasonmorethan24hrs'), (6, 'Reasonfordealer'), (7, 'Vehicletype'), (8, 'feedback'),
 (9, 'suggestion'), (10, 'reason_list'), (11, 'callstatus'), (12, '24hrs'), (13, 'customer_feedback'),
 (14, 'customer_not_satisfied_questions');

CREATE TABLE reason (id INTEGER PRIMARY KEY, reason_name TEXT NOT NULL, reason_alias TEXT,
 type_id INTEGER REFERENCES reason_type, is_deleted INTEGER NOT NULL DEFAULT 0);
INSERT INTO reason (reason_name, reason_alias, type_id) VALUES
 ('Newspaper', 'NP', 1), ('Dealer board', 'DB', 1), ('Vehicle sticker', 'VS', 1), ('Radio', 'RD', 1),
 ('Warranty', 'W', 2), ('AMC', 'AMC', 2), ('Out of warranty', 'OW', 2),
 ('Customer arranged own mechanic', 'OM', 3), ('Vehicle towed away', 'TA', 3),
 ('Repaired on site', 'RS', 4), ('Towed to workshop', 'TW', 4),
 ('Spare part not available', 'SP', 5), ('Van breakdown', 'VB', 5),
 ('Van not available', 'VN', 6), ('Outside service area', 'OS', 6),
 ('Bus', 'BUS', 7), ('Truck', 'TRK', 7), ('Tipper', 'TIP', 7),
 ('Good service', 'GS', 8), ('Late arrival', 'LA', 8),
 ('More vans on highways', 'MV', 9),
 ('Engine', 'ENG', 10), ('Tyre', 'TYR', 10), ('Electrical', 'ELE', 10),
 ('Call connected', 'CC', 11), ('Call not answered', 'CN', 11),
 ('Spare part delay', 'SD', 12), ('Major repair', 'MR', 12),
 ('Satisfied', 'SAT', 13), ('Not satisfied', 'NS', 13),
 ('Was the van late?', 'Q1', 14), ('Was the problem left unsolved?', 'Q2', 14);

CREATE TABLE ticket_status (id INTEGER PRIMARY KEY, alias TEXT NOT NULL, status_name TEXT, sequence_no INTEGER);
INSERT INTO ticket_status VALUES
 (1, 'New', 'Created', 1), (2, 'Assigned', 'Assigned', 2), (3, 'Van Reached', 'In progress', 3),
 (4, 'Repair Started', 'In progress', 4), (5, 'Repaired', 'Closed', 5), (6, 'Declined', 'Reassign', 6),
 (7, 'Not Repaired', 'Closed', 7), (8, 'Not Raised', 'Reassign to admin', 8), (9, 'Closed', 'Closed (paid)', 9);

-- Vehicle models (products): the model code, its name and its product variant (tagging).
CREATE TABLE vehicle_model (vehicle_type_id TEXT PRIMARY KEY, vehicle_type_name TEXT NOT NULL,
 vehicle_type_tagging TEXT, default_sla INTEGER, is_deleted INTEGER NOT NULL DEFAULT 0,
 udan_vehicle_product_id TEXT, udan_vehicle_product_name TEXT);
INSERT INTO vehicle_model VALUES
 ('M1612', 'Falcon 1612 Bus', 'HD Bus', 4, 0, 'P1612', 'FALCON 1612'),
 ('M3718', 'Hauler 3718', 'HD Truck', 6, 0, 'P3718', 'HAULER 3718'),
 ('M0909', 'Partner 909', 'LMD', 4, 0, 'P0909', 'PARTNER 909');

CREATE TABLE route (id INTEGER PRIMARY KEY, name TEXT NOT NULL, alias TEXT, tagging TEXT, sla_time INTEGER,
 archieve INTEGER NOT NULL DEFAULT 0);
INSERT INTO route (name, alias, tagging, sla_time) VALUES
 ('Delhi - Agra', 'NH19', 'Highway', 4), ('Mumbai - Pune', 'NH48', 'Highway', 4), ('Bengaluru city', 'BLR', 'City', 2);

CREATE TABLE _dealer (id INTEGER PRIMARY KEY, dealer_id TEXT UNIQUE, dealer_name TEXT NOT NULL,
 organization_id INTEGER REFERENCES organization_organization, city TEXT, state TEXT,
 latitude TEXT, longitude TEXT, contact_no TEXT, contact_no2 TEXT, is_deleted INTEGER NOT NULL DEFAULT 0);
INSERT INTO _dealer (dealer_id, dealer_name, organization_id, city, state, latitude, longitude, contact_no) VALUES
 ('S1001', 'Central Motors', 2, 'Lucknow', 'Uttar Pradesh', '26.8467', '80.9462', '9810000001'),
 ('S2001', 'Western Auto Care', 3, 'Pune', 'Maharashtra', '18.5204', '73.8567', '9820000001');

CREATE TABLE service_engineer (id INTEGER PRIMARY KEY, alias TEXT, name TEXT, contact_number TEXT,
 imei_number TEXT, license_key TEXT, mobile_application_blocked INTEGER NOT NULL DEFAULT 0, device_alias INTEGER,
 is_deleted INTEGER NOT NULL DEFAULT 0);
INSERT INTO service_engineer (alias, name, contact_number, imei_number, license_key, device_alias) VALUES
 ('SE1', 'Ravi Kumar', '9811100001', '356000000000001', 'LK-0001', 101),
 ('SE2', 'Amit Singh', '9811100002', '356000000000002', 'LK-0002', 102),
 ('SE3', 'Sunil Patil', '9822200001', '356000000000003', 'LK-0003', 103);

CREATE TABLE van (id INTEGER PRIMARY KEY, dealer_id INTEGER REFERENCES _dealer, alias TEXT, registration_no TEXT UNIQUE,
 model_name TEXT, city TEXT, state TEXT, latitude TEXT, longitude TEXT, service_engineer_id INTEGER REFERENCES service_engineer,
 visited_inter_state INTEGER NOT NULL DEFAULT 0, is_deleted INTEGER NOT NULL DEFAULT 0);
INSERT INTO van (dealer_id, alias, registration_no, model_name, city, state, latitude, longitude, service_engineer_id) VALUES
 (1, 'V-LKO-1', 'UP32AB1001', 'Partner 909', 'Lucknow', 'Uttar Pradesh', '26.85', '80.95', 1),
 (1, 'V-LKO-2', 'UP32AB1002', 'Partner 909', 'Kanpur', 'Uttar Pradesh', '26.45', '80.33', 2),
 (2, 'V-PUN-1', 'MH12CD2001', 'Partner 909', 'Pune', 'Maharashtra', '18.52', '73.86', 3);

-- Escalation matrix: who is alerted for a dealer (dealer_name holds its S-code) and product variants.
CREATE TABLE alarm_escalation_escalationlevel (id INTEGER PRIMARY KEY, manager_name TEXT, region_name TEXT,
 organization_id INTEGER REFERENCES organization_organization, city TEXT, state TEXT, dealer_name TEXT,
 manager_level TEXT, blind_spot TEXT, emails TEXT, phones TEXT, van_type TEXT, alarm_age INTEGER,
 notification_type TEXT, alarm_age_sla_not_met INTEGER, alarm_age_ticket_not_closed INTEGER,
 alarm_age_van_not_live INTEGER, alarm_age_lanbetia_promise_48hrs INTEGER);

-- Tickets: columns are named after the fields the application sends and reads back. TicketId is
-- the internal id, TicketIdAlias the number shown (it holds a P for an EPS ticket); CreatedAt and
-- ClosedAt are sortable copies of the times. Statuses 5, 7 and 9 close a ticket.
CREATE TABLE ticket (TicketId INTEGER PRIMARY KEY, TicketIdAlias TEXT UNIQUE, IsEPS INTEGER NOT NULL DEFAULT 0, EngineNumber TEXT,
 Description TEXT, AssignedTo TEXT, ReportedVia TEXT, TicketStatus INTEGER, Priority INTEGER, CustomerScore TEXT, CreatedBy TEXT,
 CreationTime TEXT, CreatedAt TEXT, LastModifiedBy TEXT, LastModifiedTime TEXT, BreakdownLocation TEXT, BreakdownLongitude TEXT,
 BreakdownLattitude TEXT, AssignedToUserId TEXT, AssignedToUserLattitude TEXT, AssignedToUserLongitude TEXT, IsDeclined TEXT,
 EstimatedTimeForJobCompletion TEXT, TotalTicketLifecycleTimeSla INTEGER, EstimatedTimeForJobCompletionSubmitTime TEXT,
 VehicleRegisterNumber TEXT, BreakdownLocationLandmark TEXT, RouteId INTEGER, CustomerContactNo TEXT, RepairCost TEXT,
 DefaultSlaTime INTEGER, SlaMissedReason TEXT, SuggestionComment TEXT, JobCompleteResponseTime TEXT, DefaultCol2 TEXT,
 DefaultCol3 TEXT, StateName TEXT, CityName TEXT, ChassisNo TEXT, CallerLanguage TEXT, Warranty TEXT, TollFreeeNoSource TEXT,
 VehicleTagging TEXT, KmCovered TEXT, UtcMinute INTEGER, OpportunityLost TEXT, _24HrsReason TEXT, EstimateDistance TEXT,
 OtherRemarks TEXT, positionDateTime TEXT, EPS_prod_type TEXT, OdometerReading TEXT, PreviousOdometerReading TEXT,
 VehicleType TEXT, TicketClosedReason TEXT, VanReachedTime TEXT, ClosedAt TEXT);

-- What happened to a ticket, one row per status change.
CREATE TABLE ticket_activity (Id INTEGER PRIMARY KEY, TicketId INTEGER REFERENCES ticket, TicketStatus INTEGER,
 Remarks TEXT, CreatedBy TEXT, CreationTime TEXT, CreatedAt TEXT);
-- Users
-- The application's user profiles (the accounts and passwords are the sign-in service's); state and
-- city are kept by name, as the forms send them. object_id is the dealer (or principal dealer) id of
-- a dealer user.
CREATE TABLE app_user (user_id INTEGER PRIMARY KEY, auth_engine_id TEXT, user_name TEXT NOT NULL, first_name TEXT,
 last_name TEXT, designation TEXT, object_id TEXT, organization_id INTEGER REFERENCES organization_organization,
 city TEXT, state TEXT, region TEXT, language TEXT, time_zone_id INTEGER, vehicle_tagging TEXT,
 is_deleted INTEGER NOT NULL DEFAULT 0);
INSERT INTO app_user (auth_engine_id, user_name, first_name, last_name, designation, organization_id, city, state, region, language, time_zone_id)
 VALUES ('admin', 'admin', 'Administrator', '', 'Admin', 1, 'New Delhi', 'Delhi', 'North', 'English', 1);

-- Principal (group) dealers, each with a login of role Viewer, and the dealers under them.
CREATE TABLE principal_dealer (id INTEGER PRIMARY KEY, dealer_id TEXT UNIQUE, dealer_name TEXT,
 organization_id INTEGER REFERENCES organization_organization, city TEXT, state TEXT, contact_no TEXT,
 is_deleted INTEGER NOT NULL DEFAULT 0);
CREATE TABLE principal_dealer_child (principal_id INTEGER REFERENCES principal_dealer, dealer_id TEXT);
-- Inventory: customers (vehicle owners, and the drivers or other customers of a vehicle), vehicles
-- (number_plate is the chassis number, model_number a vehicle_model code) and who is on which
-- vehicle (is_owner: as its owner, or as one of its customers).
CREATE TABLE customer (customer_id INTEGER PRIMARY KEY, customer_name TEXT NOT NULL, customer_alias TEXT,
 mobile_number1 TEXT, mobile_number2 TEXT, mobile_number3 TEXT, address TEXT, email_id TEXT, city TEXT, state TEXT,
 customer_type TEXT, is_owner INTEGER NOT NULL DEFAULT 0, is_kam_user INTEGER NOT NULL DEFAULT 0, is_deleted INTEGER NOT NULL DEFAULT 0);
CREATE TABLE vehicle (vehicle_id INTEGER PRIMARY KEY, registration_number TEXT NOT NULL, number_plate TEXT, model_number TEXT,
 vehicle_type TEXT, installation_date TEXT, is_deleted INTEGER NOT NULL DEFAULT 0);
CREATE TABLE customer_vehicle (customer_id INTEGER REFERENCES customer, vehicle_id INTEGER REFERENCES vehicle,
 is_owner INTEGER NOT NULL DEFAULT 0, PRIMARY KEY (customer_id, vehicle_id, is_owner));

-- Closed tickets of past dates (the program creates tickets only today): SLA met, not met, met.
INSERT INTO ticket (TicketId, TicketIdAlias, Description, AssignedTo, AssignedToUserId, TicketStatus, CreatedBy, CreationTime, CreatedAt,
 LastModifiedTime, ClosedAt, VehicleRegisterNumber, CustomerContactNo, RouteId, DefaultSlaTime, StateName, CityName, VehicleTagging,
 BreakdownLattitude, BreakdownLongitude) VALUES
 (1, 'TICKETID-000001', 'Engine overheating', 'van', '1', 9, 'admin', '05-Nov-2026 10:00:00', '2026-11-05 10:00:00', '05-Nov-2026 12:30:00',
  '2026-11-05 12:30:00', 'UP80SD0001', '9900000001', 1, 4, 'Uttar Pradesh', 'Agra', 'LMD', '27.1767', '78.0081'),
 (2, 'TICKETID-000002', 'Tyre burst', 'dealer', 'S1001', 9, 'admin', '12-Nov-2026 09:00:00', '2026-11-12 09:00:00', '12-Nov-2026 18:00:00',
  '2026-11-12 18:00:00', 'UP80SD0002', '9900000002', 1, 4, 'Uttar Pradesh', 'Agra', 'HD Bus', '27.0500', '78.5000'),
 (3, 'TICKETID-000003', 'Battery dead', 'van', '3', 9, 'admin', '20-Nov-2026 14:00:00', '2026-11-20 14:00:00', '20-Nov-2026 16:00:00',
  '2026-11-20 16:00:00', 'MH14SD0003', '9900000003', 2, 4, 'Maharashtra', 'Pune', 'HD Truck', '18.6000', '73.7000');

-- GPS points sent by the engineers' devices (device_alias of service_engineer); ticket updates add the van positions they send.
CREATE TABLE gps_point (id INTEGER PRIMARY KEY, device_alias INTEGER, latitude REAL, longitude REAL, log_time TEXT, battery INTEGER);
INSERT INTO gps_point (device_alias, latitude, longitude, log_time, battery) VALUES
 (101, 26.8500, 80.9500, '2026-11-05 10:05:00', 90), (101, 27.0000, 79.5000, '2026-11-05 10:40:00', 84), (101, 27.1700, 78.0100, '2026-11-05 11:20:00', 77),
 (102, 26.4500, 80.3300, '2026-11-10 09:00:00', 65), (102, 26.4800, 80.2900, '2026-11-10 09:30:00', 61),
 (103, 18.5200, 73.8600, '2026-11-20 14:10:00', 95), (103, 18.6000, 73.7000, '2026-11-20 14:50:00', 88);

-- Notifications of ticket changes: for the call centre (audience callcentre) and for the dealer
-- that owns the assignee (audience dealer, dealer_id its S-code), until marked seen.
CREATE TABLE notification (NotificationId INTEGER PRIMARY KEY, TicketId INTEGER REFERENCES ticket, TicketStatus INTEGER,
 audience TEXT NOT NULL, dealer_id TEXT, CreatedBy TEXT, CreationTime TEXT, seen INTEGER NOT NULL DEFAULT 0);

-- Ticket follow-up. Draft ("dummy") tickets saved before they are raised, and why one was cancelled.
CREATE TABLE draft_ticket (DummyTicketId INTEGER PRIMARY KEY, Description TEXT, AssignedTo TEXT, ReportedVia TEXT, TicketStatus INTEGER,
 Priority INTEGER, CreatedBy TEXT, CreationTime TEXT, CreatedAt TEXT, LastModifiedBy TEXT, BreakdownLocation TEXT, BreakdownLattitude TEXT,
 BreakdownLongitude TEXT, BreakdownLocationLandmark TEXT, AssignedToUserId TEXT, VehicleRegisterNumber TEXT, RouteId INTEGER,
 CustomerContactNo TEXT, DefaultSlaTime INTEGER, StateName TEXT, CityName TEXT, CallerLanguage TEXT, Warranty TEXT, TollFreeeNoSource TEXT,
 VehicleTagging TEXT, OtherRemarks TEXT, CancelReason TEXT, CancelRemark TEXT, CancelledAt TEXT);
INSERT INTO reason_type VALUES (15, 'DraftCancel'), (16, 'EstimateCost');
INSERT INTO reason (reason_name, reason_alias, type_id) VALUES
 ('Duplicate call', 'DUP', 15), ('Customer not reachable', 'NR', 15), ('Resolved on call', 'ROC', 15), ('Others', 'OTH', 15),
 ('Up to 5,000', 'C1', 16), ('5,000 to 20,000', 'C2', 16), ('Above 20,000', 'C3', 16);

-- Feedback on a ticket, one row per submission: kind call (ratings, call status, complaints, suggestions, or only the
-- reason for a closure beyond 24 hours) or customer (satisfied or not, the option and reason chosen).
CREATE TABLE feedback (id INTEGER PRIMARY KEY, TicketId INTEGER REFERENCES ticket, kind TEXT NOT NULL, ReasonMoreThan24Hrs TEXT,
 CallStatus TEXT, Complaint TEXT, SuggestionComplaint TEXT, FeedBackEaseOfGettingCall TEXT, FeedBackResponseOfCallCenter TEXT,
 FeedBackTimelyUpdationByDealer TEXT, FeedBackTotalRepairTime TEXT, FeedBackEosCharges TEXT, FeedBackOverAllExperience TEXT, OtherRemark TEXT,
 FeedBackagent TEXT, IsCustomerSatisfied TEXT, SelectedOption TEXT, SelectedReason TEXT, CreationTime TEXT);

-- The pre-closure list: the KAM and fleet manager contacts of a vehicle, uploaded in bulk.
CREATE TABLE pre_closure (Chassis_No TEXT PRIMARY KEY, Reg_No TEXT, VALRETRA_KAM_Manager TEXT, VALRETRA_KAM_Manager_Contact_No TEXT,
 Fleet_Manager_Name TEXT, Fleet_Manager_Number TEXT, Status INTEGER);
INSERT INTO reason (reason_name, reason_alias, type_id) VALUES ('Faster call pickup', 'FP', 9);
