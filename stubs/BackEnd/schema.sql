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
-- the internal id, TicketIdAlias the number shown (it holds a P for an EPS ticket, then the first and
-- last letters of its state's region); CreatedAt and ClosedAt are sortable copies of the times.
-- Statuses 5, 7 and 9 close a ticket.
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
 VALUES ('admin@example.com', 'admin@example.com', 'Administrator', '', 'Admin', 1, 'New Delhi', 'Delhi', 'North', 'English', 1);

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
 (1, 'TICKETID-NH000001', 'Engine overheating', 'van', '1', 9, 'admin', '05-Nov-2026 10:00:00', '2026-11-05 10:00:00', '05-Nov-2026 12:30:00',
  '2026-11-05 12:30:00', 'UP80SD0001', '9900000001', 1, 4, 'Uttar Pradesh', 'Agra', 'LMD', '27.1767', '78.0081'),
 (2, 'TICKETID-NH000002', 'Tyre burst', 'dealer', 'S1001', 9, 'admin', '12-Nov-2026 09:00:00', '2026-11-12 09:00:00', '12-Nov-2026 18:00:00',
  '2026-11-12 18:00:00', 'UP80SD0002', '9900000002', 1, 4, 'Uttar Pradesh', 'Agra', 'HD Bus', '27.0500', '78.5000'),
 (3, 'TICKETID-WT000003', 'Battery dead', 'van', '3', 9, 'admin', '20-Nov-2026 14:00:00', '2026-11-20 14:00:00', '20-Nov-2026 16:00:00',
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

-- Ticket reports
-- The vehicle's AMC, emission norms and sales date, as the reports and their tag filters read them.
ALTER TABLE ticket ADD COLUMN vehicle_amc TEXT;
ALTER TABLE ticket ADD COLUMN vehicle_emission_norms TEXT;
ALTER TABLE ticket ADD COLUMN vehicle_sales_date TEXT;

-- Call feedback on a ticket, columns named after the fields the feedback form sends.
CREATE TABLE ticket_feedback (Id INTEGER PRIMARY KEY, TicketId INTEGER REFERENCES ticket, ReasonMoreThan24Hrs TEXT, CallStatus TEXT,
 Complaint TEXT, SuggestionComplaint TEXT, FeedBackEaseOfGettingCall TEXT, FeedBackResponseOfCallCenter TEXT,
 FeedBackTimelyUpdationByDealer TEXT, FeedBackTotalRepairTime TEXT, FeedBackEosCharges TEXT, FeedBackOverAllExperience TEXT,
 OtherRemark TEXT, FeedBackagent TEXT, CreationTime TEXT, CreatedAt TEXT, IsCustomerSatisfied TEXT, SelectedOption TEXT, SelectedReason TEXT);

-- Tickets of past days (the application only creates tickets now), some closed, with their activities and feedback.
INSERT INTO ticket (TicketId, TicketIdAlias, Description, AssignedTo, ReportedVia, TicketStatus, CreatedBy, CreationTime, CreatedAt, LastModifiedBy,
 BreakdownLocation, BreakdownLattitude, BreakdownLongitude, AssignedToUserId, VehicleRegisterNumber, RouteId, CustomerContactNo, DefaultSlaTime,
 StateName, CityName, ChassisNo, CallerLanguage, Warranty, TollFreeeNoSource, VehicleTagging, OdometerReading, ClosedAt, vehicle_emission_norms) VALUES
 (900001, 'TICKETID-NH900001', 'Engine overheating', 'van', 'Phone', 9, 'seed', '04-Mar-2024 09:15:00', '2024-03-04 09:15:00', 'admin', 'NH19 km 12', '26.90', '80.90', '1', 'UP32XY0001', 1, '9900000001', 4, 'Uttar Pradesh', 'Lucknow', 'CH900001', 'Hindi', 'Warranty', 'Radio', 'HD Bus', '120500', '2024-03-04 16:10:00', 'BS-IV'),
 (900002, 'TICKETID-WT900002', 'Flat tyre', 'dealer', 'Phone', 2, 'seed', '04-Mar-2024 11:40:00', '2024-03-04 11:40:00', 'admin', 'Pune bypass', '18.55', '73.80', 'S2001', 'MH12XY0002', 2, '9900000002', 4, 'Maharashtra', 'Pune', 'CH900002', 'Marathi', 'AMC', 'Newspaper', 'LMD', '40200', NULL, 'BS-VI'),
 (900003, 'TICKETID-WT900003', 'Gearbox noise', 'van', 'Phone', 9, 'seed', '04-Mar-2024 15:05:00', '2024-03-04 15:05:00', 'admin', 'Mumbai - Pune km 80', '18.70', '73.40', '3', 'MH12XY0003', 2, '9900000003', 6, 'Maharashtra', 'Pune', 'CH900003', 'English', 'Warranty', 'Dealer board', 'HD Truck', '250000', '2024-03-05 10:00:00', 'BS-VI'),
 (900004, 'TICKETID-NH900004', 'Battery dead', 'van', 'Phone', 3, 'seed', '05-Mar-2024 08:30:00', '2024-03-05 08:30:00', 'admin', 'Kanpur ring road', '26.46', '80.30', '2', 'UP78XY0004', 1, '9900000004', 6, 'Uttar Pradesh', 'Kanpur', 'CH900004', 'Hindi', 'Out of warranty', 'Radio', 'HD Truck', '310000', NULL, 'BS-IV'),
 (900005, 'TICKETID-NH900005', 'Clutch failure', 'dealer', 'Phone', 9, 'seed', '05-Mar-2024 13:20:00', '2024-03-05 13:20:00', 'admin', 'Lucknow city', '26.84', '80.94', 'S1001', 'UP32XY0005', 1, '9900000005', 4, 'Uttar Pradesh', 'Lucknow', 'CH900005', 'English', 'Warranty', 'Vehicle sticker', 'HD Bus', '98000', '2024-03-05 21:00:00', 'BS-VI'),
 (900006, 'TICKETID-NH900006', 'Brake jam', 'van', 'Phone', 1, 'seed', '06-Mar-2024 19:45:00', '2024-03-06 19:45:00', 'admin', 'Agra road', '27.10', '78.00', '1', 'UP32XY0006', 1, '9900000006', 4, 'Uttar Pradesh', 'Agra', 'CH900006', 'Hindi', 'AMC', 'Radio', 'LMD', '15000', NULL, 'BS-IV'),
 (900007, 'TICKETID-WT900007', 'Fuel leak', 'van', 'Phone', 9, 'seed', '06-Mar-2024 22:10:00', '2024-03-06 22:10:00', 'admin', 'Pune station', '18.52', '73.87', '3', 'MH14XY0007', 2, '9900000007', 4, 'Maharashtra', 'Pune', 'CH900007', 'Marathi', 'Warranty', 'Newspaper', 'HD Bus', '77000', '2024-03-07 09:30:00', 'BS-VI'),
 (900008, 'TICKETID-NH900008', 'Starter motor', 'van', 'Phone', 5, 'seed', '06-Mar-2024 10:00:00', '2024-03-06 10:00:00', 'admin', 'Lucknow bypass', '26.80', '80.99', '1', 'UP32XY0008', 1, '9900000008', 4, 'Uttar Pradesh', 'Lucknow', 'CH900008', 'Hindi', 'Warranty', 'Radio', 'HD Truck', '56000', '2024-03-06 18:00:00', 'BS-IV');
INSERT INTO ticket_activity (TicketId, TicketStatus, Remarks, CreatedBy, CreationTime, CreatedAt) VALUES
 (900001, 1, 'Engine overheating', 'admin', '04-Mar-2024 09:15:00', '2024-03-04 09:15:00'),
 (900001, 3, 'Van reached the bus', 'admin', '04-Mar-2024 11:05:00', '2024-03-04 11:05:00'),
 (900001, 9, 'Radiator hose replaced', 'admin', '04-Mar-2024 16:10:00', '2024-03-04 16:10:00'),
 (900002, 1, 'Flat tyre', 'admin', '04-Mar-2024 11:40:00', '2024-03-04 11:40:00'),
 (900002, 2, 'Assigned to the dealer', 'admin', '04-Mar-2024 11:50:00', '2024-03-04 11:50:00'),
 (900003, 1, 'Gearbox noise', 'admin', '04-Mar-2024 15:05:00', '2024-03-04 15:05:00'),
 (900003, 9, 'Gearbox oil topped up', 'admin', '05-Mar-2024 10:00:00', '2024-03-05 10:00:00'),
 (900004, 1, 'Battery dead', 'admin', '05-Mar-2024 08:30:00', '2024-03-05 08:30:00'),
 (900004, 3, 'Van at the truck', 'admin', '05-Mar-2024 10:10:00', '2024-03-05 10:10:00'),
 (900005, 1, 'Clutch failure', 'admin', '05-Mar-2024 13:20:00', '2024-03-05 13:20:00'),
 (900005, 9, 'Clutch plate changed at the dealer', 'admin', '05-Mar-2024 21:00:00', '2024-03-05 21:00:00'),
 (900006, 1, 'Brake jam', 'admin', '06-Mar-2024 19:45:00', '2024-03-06 19:45:00'),
 (900007, 1, 'Fuel leak', 'admin', '06-Mar-2024 22:10:00', '2024-03-06 22:10:00'),
 (900007, 9, 'Fuel line clamped', 'admin', '07-Mar-2024 09:30:00', '2024-03-07 09:30:00'),
 (900008, 1, 'Starter motor', 'admin', '06-Mar-2024 10:00:00', '2024-03-06 10:00:00'),
 (900008, 5, 'Starter motor repaired', 'admin', '06-Mar-2024 18:00:00', '2024-03-06 18:00:00');
INSERT INTO ticket_feedback (TicketId, CallStatus, Complaint, SuggestionComplaint, FeedBackEaseOfGettingCall, FeedBackResponseOfCallCenter,
 FeedBackTimelyUpdationByDealer, FeedBackTotalRepairTime, FeedBackEosCharges, FeedBackOverAllExperience, OtherRemark, FeedBackagent, CreationTime, CreatedAt) VALUES
 (900001, 'Call connected', 'Late arrival', 'More vans on highways', '4', '5', '3', '4', '5', '4', 'Driver happy with the repair', 'admin', '04-Mar-2024 17:00:00', '2024-03-04 17:00:00'),
 (900003, 'Call not answered', '', '', '', '', '', '', '', '', 'No answer', 'admin', '05-Mar-2024 12:00:00', '2024-03-05 12:00:00');

-- The open and closed tickets report: one row per ticket, columns named as the report's rows
-- (TicketList) and its grid filter name them.
CREATE VIEW ticket_row AS SELECT t.TicketId AS TicketKey, t.CreatedAt, t.ClosedAt, o.path AS OrgPath, o.organization_name AS organization_name,
 CAST(t.TicketId AS TEXT) AS Id, t.TicketIdAlias AS ticketid_alias, s.alias AS TicketStatusAlias, CAST(t.TicketStatus AS TEXT) AS TicketStatus,
 strftime('%d-', t.CreatedAt) || substr('JanFebMarAprMayJunJulAugSepOctNovDec', strftime('%m', t.CreatedAt) * 3 - 2, 3) || strftime('-%Y %H:%M:%S', t.CreatedAt) AS CreationTime,
 t.CustomerContactNo AS CustomeContact_no, t.VehicleRegisterNumber AS VehicleRegistrationNo, t.VehicleTagging, COALESCE(t.DefaultSlaTime, 0) AS DefaultSlaTime,
 CAST(round((julianday(COALESCE(t.ClosedAt, datetime('now', 'localtime'))) - julianday(t.CreatedAt)) * 1440) AS INTEGER) AS TotalTicketLifeCycleTimeSlab,
 e.name || ' / ' || v.registration_no AS ServiceEngineerName, w.dealer_name AS DealerDealerName, COALESCE(e.contact_number, w.contact_no) AS ServiceEngineerContactNumber,
 t.CallerLanguage AS caller_language, t.DefaultCol2, f.CallStatus AS feedback_call_status, f.CallStatus, '0' AS reopen_count, t.ChassisNo,
 COALESCE(CAST(t.OdometerReading AS REAL), 0) AS OdometerReading, t.VanReachedTime AS VanReachedPunchTime, t.BreakdownLattitude AS BreakdownLocationLatitude,
 t.BreakdownLongitude AS BreakdownLocationLongitude, t.Warranty AS vehicle_warranty, t.vehicle_amc, t.vehicle_emission_norms, t.vehicle_sales_date,
 t.TicketClosedReason, t.LastModifiedTime, t.Description, t.AssignedTo, t.ReportedVia, t.CreatedBy, t.LastModifiedBy, t.BreakdownLocation,
 t.AssignedToUserId, t.BreakdownLocationLandmark, w.dealer_id AS DealerId, w.city AS DealerCity, w.state AS DealerState, CAST(v.id AS TEXT) AS VanId,
 v.alias AS VanAlias, v.registration_no AS VanRegistrationNumber, o.organization_name AS DealerVanOrganizationName, CAST(t.RouteId AS TEXT) AS RouteId,
 t.VehicleType, t.RepairCost, t.SlaMissedReason, t.SuggestionComment, t.DefaultCol3, t.EstimateDistance AS EstimatedDistance, t.StateName, t.CityName,
 t.TollFreeeNoSource, t.OpportunityLost, t.KmCovered, t.OtherRemarks, t.Warranty,
 round((julianday(COALESCE(t.ClosedAt, datetime('now', 'localtime'))) - julianday(t.CreatedAt)) * 24, 1) AS Age
 FROM ticket t JOIN ticket_status s ON s.id = t.TicketStatus
 LEFT JOIN van v ON t.AssignedTo = 'van' AND CAST(v.id AS TEXT) = t.AssignedToUserId
 LEFT JOIN service_engineer e ON e.id = v.service_engineer_id
 LEFT JOIN _dealer w ON w.id = v.dealer_id OR (t.AssignedTo <> 'van' AND w.dealer_id = t.AssignedToUserId)
 LEFT JOIN organization_organization o ON o.id = w.organization_id
 LEFT JOIN ticket_feedback f ON f.Id = (SELECT MAX(Id) FROM ticket_feedback WHERE TicketId = t.TicketId);
-- With the names stored for the caller (a customer of the vehicle with the caller's number, else any customer with it) and the vehicle's owner.
CREATE VIEW ticket_report AS SELECT r.*, (SELECT c.customer_name FROM customer c LEFT JOIN customer_vehicle cv ON cv.customer_id = c.customer_id AND cv.vehicle_id = v.vehicle_id
 WHERE c.is_deleted = 0 AND c.mobile_number1 = r.CustomeContact_no ORDER BY cv.vehicle_id IS NULL LIMIT 1) AS CustomerName, o.customer_name AS OwnerName, o.mobile_number1 AS OwnerContact_no
 FROM ticket_row r LEFT JOIN vehicle v ON v.vehicle_id = (SELECT vehicle_id FROM vehicle WHERE is_deleted = 0
 AND upper(replace(replace(registration_number, ' ', ''), '-', '')) = upper(replace(replace(r.VehicleRegistrationNo, ' ', ''), '-', '')) LIMIT 1)
 LEFT JOIN customer_vehicle ov ON ov.vehicle_id = v.vehicle_id AND ov.is_owner = 1 LEFT JOIN customer o ON o.customer_id = ov.customer_id;

-- The consolidated report: the same tickets, columns named as ConsolidatedReportModel and its grid filter name them.
CREATE VIEW consolidated_report AS SELECT r.TicketKey, r.CreatedAt, r.ClosedAt, r.OrgPath, r.VehicleTagging, r.ticketid_alias, r.AssignedTo AS call_assigned_to,
 (SELECT a.CreatedBy FROM ticket_activity a WHERE a.TicketId = r.TicketKey ORDER BY a.Id LIMIT 1) AS created_by, replace(r.CreationTime, '-', ' ') AS creation_time,
 r.CustomerName AS customer_name, r.CustomeContact_no AS customer_contact_no, r.OwnerName AS owner_name, r.OwnerContact_no AS owner_contact_number,
 r.organization_name AS organization, r.StateName AS state, r.CityName AS city, r.caller_language AS language_name,
 r.VehicleRegistrationNo AS customer_vehicle_regn_no, r.VehicleType AS vehicle_type, r.ChassisNo AS chassis_number, r.BreakdownLocation AS breakdown_location,
 r.BreakdownLocationLandmark AS landmark, r.Warranty AS warranty, r.TollFreeeNoSource AS how_did_you_come_to_know_of_eos, r.Description AS nature_of_problem,
 r.DealerId AS dealer_code, r.DealerDealerName AS dealer_name, r.ServiceEngineerContactNumber AS dealer_contact_no, r.ServiceEngineerName AS eos_team_member_and_van,
 CAST(r.TotalTicketLifeCycleTimeSlab / 60 AS TEXT) AS open_call_hrs,
 (SELECT a.CreationTime FROM ticket_activity a WHERE a.TicketId = r.TicketKey AND a.TicketStatus = 1 ORDER BY a.Id LIMIT 1) AS time_stamps_status_1,
 (SELECT a.CreationTime FROM ticket_activity a WHERE a.TicketId = r.TicketKey AND a.TicketStatus = 2 ORDER BY a.Id LIMIT 1) AS time_stamps_status_2,
 (SELECT a.CreationTime FROM ticket_activity a WHERE a.TicketId = r.TicketKey AND a.TicketStatus = 3 ORDER BY a.Id LIMIT 1) AS time_stamps_status_3,
 (SELECT a.CreationTime FROM ticket_activity a WHERE a.TicketId = r.TicketKey AND a.TicketStatus = 4 ORDER BY a.Id LIMIT 1) AS time_stamps_status_4,
 (SELECT a.CreationTime FROM ticket_activity a WHERE a.TicketId = r.TicketKey AND a.TicketStatus IN (5, 7, 9) ORDER BY a.Id LIMIT 1) AS time_stamps_status_5,
 CASE WHEN r.ClosedAt IS NULL THEN 'Open' ELSE r.TicketStatusAlias END AS call_closure_status, r.KmCovered,
 CASE WHEN f.Id IS NULL THEN 'No' ELSE 'Yes' END AS feedback_taken, f.FeedBackEaseOfGettingCall AS feedback_ease_of_getting_call,
 f.FeedBackResponseOfCallCenter AS feedback_response_of_call_center, f.FeedBackTimelyUpdationByDealer AS feedback_timely_updation_by_dealer,
 f.FeedBackTotalRepairTime AS feedback_total_repair_time, f.FeedBackEosCharges AS feedback_eos_charges, f.FeedBackOverAllExperience AS feedback_over_all_experience,
 CASE WHEN r.ClosedAt IS NULL THEN NULL ELSE (SELECT a.Remarks FROM ticket_activity a WHERE a.TicketId = r.TicketKey ORDER BY a.Id DESC LIMIT 1) END AS closure_remarks,
 CAST(r.TotalTicketLifeCycleTimeSlab AS TEXT) AS response, (SELECT CAST(COUNT(*) AS TEXT) FROM ticket_feedback WHERE TicketId = r.TicketKey) AS feedback_count,
 f.CallStatus AS call_status, f.Complaint AS complaints, f.SuggestionComplaint AS suggestion, f.FeedBackagent AS feedback_agent, r.OtherRemarks AS other_remarks,
 r.EstimatedDistance AS estimated_distance, r.OpportunityLost AS opportunity_loss, 0 AS reopen_count, r.ChassisNo, r.OdometerReading,
 CASE WHEN r.ClosedAt IS NULL THEN NULL WHEN r.TotalTicketLifeCycleTimeSlab <= 1440 THEN 'Yes' ELSE 'No' END AS _call_closed_within_24_hours,
 CAST(r.DefaultSlaTime AS TEXT) AS default_sla_time, r.Id AS ticket_id, r.LastModifiedTime AS last_Updated_Time, r.vehicle_warranty, r.vehicle_amc,
 r.vehicle_emission_norms, r.vehicle_sales_date, r.VanReachedPunchTime AS van_reached_punch_time, r.TicketClosedReason AS ticket_closed_reason,
 r.VehicleTagging AS product_variant_name, substr('JanFebMarAprMayJunJulAugSepOctNovDec', strftime('%m', r.CreatedAt) * 3 - 2, 3) AS month_name
 FROM ticket_report r LEFT JOIN ticket_feedback f ON f.Id = (SELECT MAX(Id) FROM ticket_feedback WHERE TicketId = r.TicketKey);

-- Ticket requests that key-account managers (KAM users) raise from their own app, which is not part
-- of this program: rows seeded here stand for them. The call centre sees each as a notification
-- (NotificationId = KamTicketId) until it raises the ticket (TicketId) or denies the request.
CREATE TABLE kam_ticket (KamTicketId INTEGER PRIMARY KEY, KamName TEXT, Description TEXT, CreationTime TEXT, CreatedAt TEXT,
 BreakdownLocation TEXT, BreakdownLattitude TEXT, BreakdownLongitude TEXT, BreakdownLocationState TEXT, BreakdownLocationCity TEXT,
 RouteId INTEGER, VehicleRegisterNumber TEXT, CustomerContactNo TEXT, CustomerCustomerName TEXT, ChassisNo TEXT, Vehicle_tagging TEXT,
 CallerLanguage TEXT, Warrenty TEXT, TollFreeNoSource TEXT, seen INTEGER NOT NULL DEFAULT 0, denied_by TEXT, TicketId INTEGER REFERENCES ticket);
INSERT INTO kam_ticket (KamName, Description, CreationTime, CreatedAt, BreakdownLocation, BreakdownLattitude, BreakdownLongitude,
 BreakdownLocationState, BreakdownLocationCity, RouteId, VehicleRegisterNumber, CustomerContactNo, CustomerCustomerName, ChassisNo,
 Vehicle_tagging, CallerLanguage, Warrenty, TollFreeNoSource) VALUES
 ('Kiran Fleet KAM', 'Bus stalled, no power', '14-Dec-2026 08:10:00', '2026-12-14 08:10:00', 'Agra bypass', '27.15', '78.05', 'Uttar Pradesh', 'Agra', 1,
  'UP80KM0001', '9810011111', 'Metro Travels', 'CHKM0001', 'HD Bus', 'Hindi', 'Warranty', 'Dealer board'),
 ('Kiran Fleet KAM', 'Truck overheating', '14-Dec-2026 08:40:00', '2026-12-14 08:40:00', 'Pune ring road', '18.55', '73.90', 'Maharashtra', 'Pune', 2,
  'MH12KM0002', '9820022222', 'Deccan Logistics', 'CHKM0002', 'HD Truck', 'Marathi', 'AMC', 'Radio'),
 ('Nisha Accounts KAM', 'Van tyre burst', '14-Dec-2026 09:05:00', '2026-12-14 09:05:00', 'Lucknow airport', '26.76', '80.89', 'Uttar Pradesh', 'Lucknow', 1,
  'UP32KM0003', '9810033333', 'City Cabs', 'CHKM0003', 'LMD', 'Hindi', 'Warranty', 'Newspaper');
-- Dealer side: whether a user may raise EPS tickets (Api/EPS); the administrator may.
ALTER TABLE app_user ADD COLUMN eps_allowed INTEGER NOT NULL DEFAULT 0;
UPDATE app_user SET eps_allowed = 1 WHERE user_name = 'admin@example.com';
-- Yearly, KAM and score reports
-- The 23 biggest cities of the call centre's reach, which the EOS call count reports apart from the others.
ALTER TABLE city ADD COLUMN top23 INTEGER NOT NULL DEFAULT 0;
UPDATE city SET top23 = 1 WHERE city_name IN ('New Delhi', 'Lucknow', 'Kanpur', 'Mumbai', 'Pune', 'Ahmedabad', 'Bengaluru', 'Chennai', 'Kolkata');
INSERT INTO reason (reason_name, reason_alias, type_id) VALUES
 ('Service book', 'SB', 1), ('Already aware', 'AA', 1), ('Owner', 'OW', 1), ('SMS', 'SMS', 1), ('Co-driver', 'CD', 1), ('Manager', 'MG', 1),
 ('Internet', 'IN', 1), ('Local technician came', 'LT', 3), ('Dealer taking too much time', 'DT', 3), ('EOS charges high', 'CH', 3),
 ('Major', 'MJ', 5), ('FIP', 'FIP', 5), ('Major differential problem', 'MD', 5), ('Major engine problem', 'ME', 5), ('Payment approval', 'PA', 5),
 ('Technician not available', 'TN', 5), ('Gear box problem', 'GB', 5);

-- Who declined a ticket (status 6): the assignee the ticket had when the decline was recorded.
CREATE TABLE ticket_decline (Id INTEGER PRIMARY KEY, TicketId INTEGER REFERENCES ticket, AssignedTo TEXT, AssignedToUserId TEXT, Reason TEXT, CreatedAt TEXT);
CREATE TRIGGER ticket_declined AFTER INSERT ON ticket_activity WHEN NEW.TicketStatus = 6 BEGIN
 INSERT INTO ticket_decline (TicketId, AssignedTo, AssignedToUserId, Reason, CreatedAt)
 SELECT TicketId, AssignedTo, AssignedToUserId, NEW.Remarks, NEW.CreatedAt FROM ticket WHERE TicketId = NEW.TicketId; END;

-- A dealer in Gujarat with a van, and its calls of June and July 2024 (and one of July 2023): closures within
-- and beyond 24 hours with their reasons, toll-free sources, opportunity losses, feedback and a decline.
INSERT INTO _dealer (dealer_id, dealer_name, organization_id, city, state, latitude, longitude, contact_no) VALUES
 ('S3001', 'Gujarat Motors', 3, 'Ahmedabad', 'Gujarat', '23.0225', '72.5714', '9830000001');
INSERT INTO service_engineer (alias, name, contact_number, imei_number, license_key, device_alias) VALUES ('SE4', 'Kiran Shah', '9833300001', '356000000000004', 'LK-0004', 104);
INSERT INTO van (dealer_id, alias, registration_no, model_name, city, state, latitude, longitude, service_engineer_id)
 SELECT d.id, 'V-AMD-1', 'GJ01AB3001', 'Partner 909', 'Ahmedabad', 'Gujarat', '23.03', '72.58', e.id FROM _dealer d, service_engineer e WHERE d.dealer_id = 'S3001' AND e.alias = 'SE4';
INSERT INTO ticket (TicketId, TicketIdAlias, Description, AssignedTo, AssignedToUserId, TicketStatus, CreatedBy, CreatedAt, ClosedAt, VehicleRegisterNumber,
 CustomerContactNo, DefaultSlaTime, StateName, CityName, VehicleTagging, TollFreeeNoSource, OpportunityLost, _24HrsReason) VALUES
 (800001, 'TICKETID-WT800001', 'Engine overheating', 'van', 'GJ', 9, 'seed', '2024-06-03 09:00:00', '2024-06-03 15:00:00', 'GJ01SD0001', '9900080001', 4, 'Gujarat', 'Ahmedabad', 'HD Bus', 'Vehicle sticker', NULL, NULL),
 (800002, 'TICKETID-WT800002', 'Axle noise', 'dealer', 'S3001', 9, 'seed', '2024-06-10 11:00:00', '2024-06-12 13:00:00', 'GJ05SD0002', '9900080002', 6, 'Gujarat', 'Surat', 'HD Truck', 'Dealer board', NULL, 'Spare part not available'),
 (800003, 'TICKETID-WT800003', 'Fuel pump failure', 'van', 'GJ', 7, 'seed', '2024-06-20 08:00:00', '2024-06-20 12:00:00', 'GJ01SD0003', '9900080003', 4, 'Gujarat', 'Ahmedabad', 'LMD', 'Internet', 'Lost-Local technician came', NULL),
 (800004, 'TICKETID-WT800004', 'Gearbox jam', 'van', 'GJ', 9, 'seed', '2024-07-02 10:00:00', '2024-07-03 20:00:00', 'GJ05SD0004', '9900080004', 4, 'Gujarat', 'Surat', 'HD Bus', 'Vehicle sticker', NULL, 'Gear box problem'),
 (800005, 'TICKETID-WT800005', 'Battery dead', 'van', 'GJ', 9, 'seed', '2024-07-15 14:00:00', '2024-07-15 17:00:00', 'GJ01SD0005', '9900080005', 4, 'Gujarat', 'Ahmedabad', 'HD Truck', 'SMS', NULL, NULL),
 (800006, 'TICKETID-WT800006', 'Differential noise', 'dealer', 'S3001', 9, 'seed', '2024-07-25 09:00:00', '2024-07-29 10:00:00', 'GJ01SD0006', '9900080006', 4, 'Gujarat', 'Ahmedabad', 'LMD', 'Co-driver', NULL, 'Payment approval'),
 (800007, 'TICKETID-WT800007', 'Brake failure', 'van', 'GJ', 7, 'seed', '2024-07-28 18:00:00', '2024-07-28 20:00:00', 'GJ05SD0007', '9900080007', 4, 'Gujarat', 'Surat', 'HD Bus', 'Owner', '-EOS charges high', NULL),
 (800008, 'TICKETID-WT800008', 'Tyre burst', 'van', 'GJ', 9, 'seed', '2023-07-10 10:00:00', '2023-07-10 13:00:00', 'GJ01SD0008', '9900080008', 4, 'Gujarat', 'Ahmedabad', 'HD Bus', 'Vehicle sticker', NULL, NULL);
-- 800006 is declined by the dealer, then given to the van.
INSERT INTO ticket_activity (TicketId, TicketStatus, Remarks, CreatedBy, CreatedAt) VALUES (800006, 6, 'Van not available', 'S3001', '2024-07-25 09:30:00');
UPDATE ticket SET AssignedTo = 'van', AssignedToUserId = 'GJ' WHERE TicketId = 800006;
UPDATE ticket SET AssignedToUserId = (SELECT CAST(id AS TEXT) FROM van WHERE registration_no = 'GJ01AB3001') WHERE AssignedToUserId = 'GJ';
INSERT INTO ticket_activity (TicketId, TicketStatus, Remarks, CreatedBy, CreatedAt) VALUES
 (800001, 3, 'Van reached', 'seed', '2024-06-03 10:30:00'), (800004, 3, 'Van reached', 'seed', '2024-07-02 13:00:00'),
 (800005, 3, 'Van reached', 'seed', '2024-07-15 15:00:00'), (800006, 3, 'Van reached', 'seed', '2024-07-25 11:00:00');
INSERT INTO ticket_feedback (TicketId, CallStatus, FeedBackEaseOfGettingCall, FeedBackResponseOfCallCenter, FeedBackTimelyUpdationByDealer,
 FeedBackTotalRepairTime, FeedBackEosCharges, FeedBackOverAllExperience, FeedBackagent, CreatedAt) VALUES
 (800001, 'Call connected', '5', '5', '4', '5', '4', '5', 'admin', '2024-06-04 10:00:00'), (800002, 'Call connected', '3', '2', '2', '1', '3', '2', 'admin', '2024-06-13 10:00:00'),
 (800004, 'Call connected', '4', '3', '3', '2', '4', '3', 'admin', '2024-07-04 10:00:00'), (800005, 'Call connected', '4', '4', '5', '4', '4', '4', 'admin', '2024-07-16 10:00:00'),
 (800008, 'Call connected', '4', '4', '4', '4', '4', '4', 'admin', '2023-07-11 10:00:00');
UPDATE ticket SET CreationTime = strftime('%d-', CreatedAt) || substr('JanFebMarAprMayJunJulAugSepOctNovDec', strftime('%m', CreatedAt) * 3 - 2, 3) || strftime('-%Y %H:%M:%S', CreatedAt),
 LastModifiedTime = strftime('%d-', ClosedAt) || substr('JanFebMarAprMayJunJulAugSepOctNovDec', strftime('%m', ClosedAt) * 3 - 2, 3) || strftime('-%Y %H:%M:%S', ClosedAt)
 WHERE TicketId BETWEEN 800001 AND 800099;
UPDATE ticket_activity SET CreationTime = strftime('%d-', CreatedAt) || substr('JanFebMarAprMayJunJulAugSepOctNovDec', strftime('%m', CreatedAt) * 3 - 2, 3) || strftime('-%Y %H:%M:%S', CreatedAt)
 WHERE TicketId BETWEEN 800001 AND 800099;

-- The score of a closed ticket: 60 when closed within its SLA hours (its route's, else its own DefaultSlaTime), 20 when
-- closed within 24 hours, and 4 for each point of the overall experience its last feedback gave (1 to 5).
CREATE VIEW ticket_score AS SELECT r.*, CASE WHEN r.ClosedAt IS NULL THEN NULL ELSE CAST(
 CASE WHEN julianday(r.ClosedAt) < julianday(r.CreatedAt) + COALESCE(rt.sla_time, NULLIF(r.DefaultSlaTime, 0), 0) / 24.0 THEN 60 ELSE 0 END
 + CASE WHEN julianday(r.ClosedAt) - julianday(r.CreatedAt) <= 1 THEN 20 ELSE 0 END
 + 4 * COALESCE(CAST(NULLIF(f.FeedBackOverAllExperience, '') AS INTEGER), 0) AS TEXT) END AS Score
 FROM ticket_report r LEFT JOIN route rt ON CAST(rt.id AS TEXT) = r.RouteId
 LEFT JOIN ticket_feedback f ON f.Id = (SELECT MAX(Id) FROM ticket_feedback WHERE TicketId = r.TicketKey);

-- Ticket follow-up. Draft ("dummy") tickets saved before they are raised, and why one was cancelled.
CREATE TABLE draft_ticket (DummyTicketId INTEGER PRIMARY KEY, Description TEXT, AssignedTo TEXT, ReportedVia TEXT, TicketStatus INTEGER,
 Priority INTEGER, CreatedBy TEXT, CreationTime TEXT, CreatedAt TEXT, LastModifiedBy TEXT, BreakdownLocation TEXT, BreakdownLattitude TEXT,
 BreakdownLongitude TEXT, BreakdownLocationLandmark TEXT, AssignedToUserId TEXT, VehicleRegisterNumber TEXT, RouteId INTEGER,
 CustomerContactNo TEXT, DefaultSlaTime INTEGER, StateName TEXT, CityName TEXT, CallerLanguage TEXT, Warranty TEXT, TollFreeeNoSource TEXT,
 VehicleTagging TEXT, OtherRemarks TEXT, CancelReason TEXT, CancelRemark TEXT, CancelledAt TEXT);
INSERT INTO reason_type VALUES (15, 'DraftCancel'), (16, 'EstimateCost');
INSERT INTO reason (reason_name, reason_alias, type_id) VALUES
 ('Duplicate call', 'DUP', 15), ('Customer not reachable', 'NR', 15), ('Resolved on call', 'ROC', 15), ('Others', 'OTH', 15),
 ('Up to 5,000', 'C1', 16), ('5,000 to 20,000', 'C2', 16), ('Above 20,000', 'C3', 16), ('Faster call pickup', 'FP', 9);

-- What the customer said when called back after a repair (satisfied or not, the answer and reason chosen), one row per call.
CREATE TABLE customer_feedback (Id INTEGER PRIMARY KEY, TicketId INTEGER REFERENCES ticket, IsCustomerSatisfied TEXT, SelectedOption TEXT,
 SelectedReason TEXT, FeedBackagent TEXT, CreationTime TEXT);

-- The pre-closure list: the KAM and fleet manager contacts of a vehicle, uploaded in bulk.
CREATE TABLE pre_closure (Chassis_No TEXT PRIMARY KEY, Reg_No TEXT, VALRETRA_KAM_Manager TEXT, VALRETRA_KAM_Manager_Contact_No TEXT,
 Fleet_Manager_Name TEXT, Fleet_Manager_Number TEXT, Status INTEGER);

-- KAM users and fleet managers: a customer flagged a KAM user (by the registration numbers of its vehicles, its owner first,
-- and by its mobile number) and the managers of the pre-closure list (by registration number).
CREATE VIEW kam_contact AS SELECT upper(v.registration_number) AS Reg, NULLIF(c.mobile_number1, '') AS Mobile, c.customer_name AS Name, cv.is_owner AS Rank
 FROM customer c JOIN customer_vehicle cv ON cv.customer_id = c.customer_id JOIN vehicle v ON v.vehicle_id = cv.vehicle_id AND v.is_deleted = 0
 WHERE c.is_kam_user = 1 AND c.is_deleted = 0
 UNION ALL SELECT NULL, NULLIF(mobile_number1, ''), customer_name, 0 FROM customer WHERE is_kam_user = 1 AND is_deleted = 0
 UNION ALL SELECT upper(Reg_No), NULL, COALESCE(NULLIF(Fleet_Manager_Name, ''), VALRETRA_KAM_Manager), 0 FROM pre_closure;
-- The KAM and fleet-manager tickets: those raised from a KAM user's request and those of a KAM user's or fleet manager's vehicle or number.
CREATE VIEW kam_ticket_report AS SELECT * FROM (SELECT r.*, CAST(q.KamTicketId AS TEXT) AS KamId, COALESCE((SELECT k.Name FROM kam_contact k
 WHERE k.Reg = upper(r.VehicleRegistrationNo) OR k.Mobile = r.CustomeContact_no ORDER BY k.Rank DESC LIMIT 1), q.KamName) AS CustomerName
 FROM ticket_row r LEFT JOIN kam_ticket q ON q.KamTicketId = (SELECT MIN(KamTicketId) FROM kam_ticket WHERE TicketId = r.TicketKey))
 WHERE CustomerName IS NOT NULL;
