-- Seed data: two users (jsmith has the rights the jobs need, kdoe lacks some), employees,
-- licence types and statuses, inspection types, result codes, licences and inspections.
INSERT INTO EMPLOYEE (EMPLOYEEID, NAME, ISINSPECTOR) VALUES
  ('JSMITH', 'John Smith', 1), ('MJONES', 'Mary Jones', 1), ('PLEE', 'Paul Lee', 1),
  ('KDOE', 'Kim Doe', 0), ('ACLERK', 'Ann Clerk', 0);
INSERT INTO USERS (USERID, EMPLOYEEID) VALUES ('jsmith', 'JSMITH'), ('kdoe', 'KDOE');

INSERT INTO LICENSETYPE (LICENSETYPEKEY, LICENSETYPE, DESCRIPTION) VALUES
  (1, 'FOOD', 'Food Establishment'), (2, 'CONTR', 'General Contractor'), (3, 'LIQ', 'Liquor Sales');
INSERT INTO TRADELICSTATUS (TRADELICSTATUS, DESCRIPTION) VALUES
  ('ACTIVE', 'Active'), ('PENDING', 'Pending'), ('SUSP', 'Suspended');

INSERT INTO INSPTYPE (APTRADEINSPTYPEKEY, INSPTYPE, DESCRIPTION, LICENSETYPEKEY) VALUES
  (1, 'FOODINIT', 'Food Initial Inspection', 1), (2, 'FOODRE', 'Food Re-Inspection', 1),
  (3, 'CONSITE', 'Contractor Site Inspection', 2), (4, 'LIQPREM', 'Liquor Premises Inspection', 3);
INSERT INTO INSPRESULT (RESULTCODE, DESCRIPTION) VALUES
  ('PASS', 'Passed'), ('FAIL', 'Failed'), ('PART', 'Partial'), ('CANC', 'Cancelled');

INSERT INTO APTRADELIC (APTRADELICKEY, LICENSENO, BUSINESSNAME, ADDRESS, GROUPNAME, LICENSETYPEKEY, TRADELICSTATUS, GRACEEXPDT) VALUES
  (1, 'TL-1001', 'Corner Bakery', '12 Main St', 'Downtown', 1, 'ACTIVE', NULL),
  (2, 'TL-1002', 'Harbor Fish House', '4 Quay Rd', 'Waterfront', 1, 'ACTIVE', '2027-06-30 00:00:00'),
  (3, 'TL-2001', 'Acme Builders', '88 Industrial Way', 'North', 2, 'ACTIVE', NULL),
  (4, 'TL-2002', 'Bright Renovations', '7 Elm Ave', 'North', 2, 'PENDING', NULL),
  (5, 'TL-3001', 'Vine Wine Shop', '21 Market Sq', 'Downtown', 3, 'ACTIVE', NULL),
  (6, 'TL-3002', 'Night Owl Bar', '3 Late Ln', 'Waterfront', 3, 'SUSP', '2026-01-31 00:00:00');

INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, INSPECTEDBY, RESULTBY, SCHEDULEDBY,
    LOCATION, PRIORITY, TIMEPREF, INSPHRS, CALLDTTM, SCHEDDTTM, STARTDTTM, COMPLETEDDTTM, RESULTDTTM, COMMENTS, ISASSIGNED) VALUES
  (101, 1, 1, 'PASS', 'JSMITH', 'JSMITH', 'JSMITH', 'ACLERK', 'Kitchen', 'Normal', 'AM', 1.5,
     '2026-11-02 09:00:00', '2026-11-05 09:00:00', '2026-11-05 09:10:00', '2026-11-05 10:30:00', '2026-11-05 10:30:00', 'All clear', 1),
  (102, 1, 2, '', 'MJONES', NULL, NULL, 'ACLERK', 'Kitchen', 'High', 'PM', NULL,
     '2026-11-20 14:00:00', '2026-12-15 14:00:00', NULL, NULL, NULL, NULL, 1),
  (103, 2, 1, 'FAIL', 'MJONES', 'MJONES', 'MJONES', 'ACLERK', 'Cold storage', 'High', 'AM', 2,
     '2026-11-10 08:00:00', '2026-11-12 08:30:00', '2026-11-12 08:40:00', '2026-11-12 10:40:00', '2026-11-12 10:40:00', 'Fridge too warm', 1),
  (104, 2, 2, '', 'JSMITH', NULL, NULL, 'ACLERK', 'Cold storage', 'Normal', 'AM', NULL,
     '2026-11-13 08:00:00', '2026-12-16 09:00:00', NULL, NULL, NULL, NULL, 1),
  (105, 3, 3, 'PASS', 'PLEE', 'PLEE', 'PLEE', 'ACLERK', 'Site A', 'Normal', 'PM', 3,
     '2026-10-01 10:00:00', '2026-10-03 13:00:00', '2026-10-03 13:00:00', '2026-10-03 16:00:00', '2026-10-03 16:00:00', NULL, 1),
  (106, 4, 3, '', 'PLEE', NULL, NULL, 'ACLERK', 'Site B', 'Low', 'AM', NULL,
     '2026-12-01 10:00:00', '2026-12-17 10:00:00', NULL, NULL, NULL, NULL, 1),
  (107, 5, 4, 'PART', 'JSMITH', 'JSMITH', 'JSMITH', 'ACLERK', 'Store', 'Normal', 'PM', 1,
     '2026-11-25 11:00:00', '2026-11-28 15:00:00', '2026-11-28 15:00:00', '2026-11-28 16:00:00', '2026-11-28 16:00:00', 'Signage missing', 1),
  (108, 6, 4, '', '', NULL, NULL, 'ACLERK', 'Bar', 'High', NULL, NULL,
     '2026-12-05 17:00:00', NULL, NULL, NULL, NULL, NULL, 0);

-- Access: jsmith may search, create and record results for every licence type and status;
-- kdoe may only search.
INSERT INTO ACCESSRIGHT (USERID, ACCPATH) VALUES
  ('jsmith', 'CDR/Trade License'), ('kdoe', 'CDR/Trade License/Search');
