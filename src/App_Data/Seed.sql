-- Seed data: two users (jsmith has the rights the jobs need, kdoe lacks some), employees,
-- licence types and statuses, inspection types, result codes, licences and inspections.
INSERT INTO EMPLOYEE (EMPLOYEEID, NAME, ISINSPECTOR) VALUES
  ('JSMITH', 'John Smith', 1), ('MJONES', 'Mary Jones', 1), ('PLEE', 'Paul Lee', 1),
  ('KDOE', 'Kim Doe', 0), ('ACLERK', 'Ann Clerk', 0);
INSERT INTO USERS (USERID, EMPLOYEEID) VALUES ('jsmith', 'JSMITH'), ('kdoe', 'KDOE');

INSERT INTO LICENSETYPE (LICENSETYPEKEY, LICENSETYPE, DESCRIPTION) VALUES
  (2, 'FOOD', 'Food Establishment'), (3, 'CONTR', 'General Contractor'), (4, 'LIQ', 'Liquor Sales');
-- A result recorded on a pending licence makes it active.
INSERT INTO TRADELICSTATUS (TRADELICSTATUS, DESCRIPTION, NEXTSTATUS) VALUES
  ('ACTIVE', 'Active', NULL), ('PENDING', 'Pending', 'ACTIVE'), ('SUSP', 'Suspended', NULL);

-- Formula 2: an inspection may be scheduled only on a licence that is not suspended.
INSERT INTO FORMULA (HANDLERKEY, EXPRESSION, RESULTTYPE) VALUES (2, '{0.TradeStatus.Code} <> ''SUSP''', 'bool');

INSERT INTO INSPTYPE (APTRADEINSPTYPEKEY, INSPTYPE, DESCRIPTION, LICENSETYPEKEY, SCHEDFORMULAKEY, EFFECTIVEDT, EXPIREDT) VALUES
  (2, 'FOODINIT', 'Food Initial Inspection', 2, NULL, NULL, NULL), (3, 'FOODRE', 'Food Re-Inspection', 2, NULL, NULL, NULL),
  (4, 'CONSITE', 'Contractor Site Inspection', 3, NULL, NULL, NULL), (5, 'LIQPREM', 'Liquor Premises Inspection', 4, 2, NULL, NULL),
  (6, 'FOODOLD', 'Food Inspection (retired)', 2, NULL, '2020-01-01 00:00:00', '2024-01-01 00:00:00');
-- RESULTACTION: 0 none, 1 comply, 2 re-inspect, 3 schedule one compliance inspection.
INSERT INTO INSPRESULT (RESULTCODE, DESCRIPTION, CHECKFORPARTIAL, RESULTACTION) VALUES
  ('PASS', 'Passed', 0, 1), ('FAIL', 'Failed', 0, 3), ('PART', 'Partial', 1, 0), ('CANC', 'Cancelled', 0, 0);
-- Result codes allowed by inspection type (family 0 = trade licence, group 2 = RESULTBY);
-- cancelling is not allowed for initial food inspections.
INSERT INTO FILTERCODE (FAMILY, GROUPTYPE, TYPEKEY, CODE)
  SELECT 0, 2, t.APTRADEINSPTYPEKEY, r.RESULTCODE FROM INSPTYPE t, INSPRESULT r
  WHERE NOT (t.INSPTYPE = 'FOODINIT' AND r.RESULTCODE = 'CANC');

INSERT INTO APTRADELIC (APTRADELICKEY, LICENSENO, BUSINESSNAME, ADDRESS, GROUPNAME, LICENSETYPEKEY, TRADELICSTATUS, GRACEEXPDT) VALUES
  (11, 'TL-1001', 'Corner Bakery', '12 Main St', 'Downtown', 2, 'ACTIVE', NULL),
  (12, 'TL-1002', 'Harbor Fish House', '4 Quay Rd', 'Waterfront', 2, 'ACTIVE', '2027-06-30 00:00:00'),
  (13, 'TL-2001', 'Acme Builders', '88 Industrial Way', 'North', 3, 'ACTIVE', NULL),
  (14, 'TL-2002', 'Bright Renovations', '7 Elm Ave', 'North', 3, 'PENDING', NULL),
  (15, 'TL-3001', 'Vine Wine Shop', '21 Market Sq', 'Downtown', 4, 'ACTIVE', NULL),
  (16, 'TL-3002', 'Night Owl Bar', '3 Late Ln', 'Waterfront', 4, 'SUSP', '2026-01-31 00:00:00');

INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, INSPECTEDBY, RESULTBY, SCHEDULEDBY,
    LOCATION, PRIORITY, TIMEPREF, INSPHRS, CALLDTTM, SCHEDDTTM, STARTDTTM, COMPLETEDDTTM, RESULTDTTM, COMMENTS, ISASSIGNED) VALUES
  (101, 11, 2, 'PASS', 'JSMITH', 'JSMITH', 'JSMITH', 'ACLERK', 'Kitchen', 'Normal', 'AM', 1.5,
     '2026-11-02 09:00:00', '2026-11-05 09:00:00', '2026-11-05 09:10:00', '2026-11-05 10:30:00', '2026-11-05 10:30:00', 'All clear', 1),
  (102, 11, 3, '', 'MJONES', NULL, NULL, 'ACLERK', 'Kitchen', 'High', 'PM', NULL,
     '2026-11-20 14:00:00', '2026-12-15 14:00:00', NULL, NULL, NULL, NULL, 1),
  (103, 12, 2, 'FAIL', 'MJONES', 'MJONES', 'MJONES', 'ACLERK', 'Cold storage', 'High', 'AM', 2,
     '2026-11-10 08:00:00', '2026-11-12 08:30:00', '2026-11-12 08:40:00', '2026-11-12 10:40:00', '2026-11-12 10:40:00', 'Fridge too warm', 1),
  (104, 12, 3, '', 'JSMITH', NULL, NULL, 'ACLERK', 'Cold storage', 'Normal', 'AM', NULL,
     '2026-11-13 08:00:00', '2026-12-16 09:00:00', NULL, NULL, NULL, NULL, 1),
  (105, 13, 4, 'PASS', 'PLEE', 'PLEE', 'PLEE', 'ACLERK', 'Site A', 'Normal', 'PM', 3,
     '2026-10-01 10:00:00', '2026-10-03 13:00:00', '2026-10-03 13:00:00', '2026-10-03 16:00:00', '2026-10-03 16:00:00', NULL, 1),
  (106, 14, 4, '', 'PLEE', NULL, NULL, 'ACLERK', 'Site B', 'Low', 'AM', NULL,
     '2026-12-01 10:00:00', '2026-12-17 10:00:00', NULL, NULL, NULL, NULL, 1),
  (107, 15, 5, 'PART', 'JSMITH', 'JSMITH', 'JSMITH', 'ACLERK', 'Store', 'Normal', 'PM', 1,
     '2026-11-25 11:00:00', '2026-11-28 15:00:00', '2026-11-28 15:00:00', '2026-11-28 16:00:00', '2026-11-28 16:00:00', 'Signage missing', 1),
  (108, 16, 5, '', '', NULL, NULL, 'ACLERK', 'Bar', 'High', NULL, NULL,
     '2026-12-05 17:00:00', NULL, NULL, NULL, NULL, NULL, 0);

-- The access items: creating and recording results of each inspection type of each licence
-- type, and doing so in each licence status.
INSERT INTO ACCESSITEM (ACCPATH)
  SELECT 'CDR/Trade License/License Types/' || l.LICENSETYPE || '/Inspection/' || t.INSPTYPE || '/' || a.ACT || '/' || a.ACT
  FROM INSPTYPE t JOIN LICENSETYPE l ON l.LICENSETYPEKEY = t.LICENSETYPEKEY,
       (SELECT 'Create Inspection' AS ACT UNION SELECT 'Record Inspection Results') a;
INSERT INTO ACCESSITEM (ACCPATH)
  SELECT 'CDR/Trade License/Status Codes/Inspection/' || a.ACT || '/Status/' || s.TRADELICSTATUS
  FROM TRADELICSTATUS s, (SELECT 'Create Inspection/Create' AS ACT UNION SELECT 'Record Inspection Results/View') a;

-- Access: jsmith may do everything in trade licences; kdoe may search and create
-- inspections of contractor licences only.
INSERT INTO ACCESSRIGHT (USERID, ACCPATH) VALUES
  ('jsmith', 'CDR/Trade License'), ('kdoe', 'CDR/Trade License/Search'),
  ('kdoe', 'CDR/Trade License/License Types/CONTR'), ('kdoe', 'CDR/Trade License/Status Codes');

INSERT INTO TEMPLATESETUP (FAMILY, PROPERTYOPTION) VALUES (0, 0);
-- The application groups that the licences name.
INSERT INTO APPGROUP (APPGROUPKEY, FAMILY, GROUPNAME) VALUES (2, 0, 'Downtown'), (3, 0, 'North'), (4, 0, 'Waterfront'), (5, 0, 'Harbor'), (6, 0, 'Uptown');
-- Inspections for the search's delete and check-in: 150 and 151 are out on a mobile device;
-- 154 has a code violation, so it cannot be deleted.
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, SCHEDULEDBY, LOCATION, PRIORITY, CALLDTTM, SCHEDDTTM, MOBILEEMPLOYEE, MOBILEDTTM, ISASSIGNED) VALUES
  (150, 13, 4, '', 'PLEE', 'ACLERK', 'Site C', 'Normal', '2026-12-02 09:00:00', '2026-12-18 09:00:00', 'PLEE', '2026-12-10 08:00:00', 1),
  (151, 13, 4, '', 'PLEE', 'ACLERK', 'Site D', 'Normal', '2026-12-02 09:00:00', '2026-12-18 13:00:00', 'PLEE', '2026-12-10 08:05:00', 1),
  (152, 11, 2, '', 'JSMITH', 'ACLERK', 'Dining room', 'Low', '2026-12-03 09:00:00', '2026-12-21 09:00:00', NULL, NULL, 1),
  (153, 11, 2, '', 'JSMITH', 'ACLERK', 'Storeroom', 'Low', '2026-12-03 09:00:00', '2026-12-21 11:00:00', NULL, NULL, 1),
  (154, 12, 2, 'FAIL', 'MJONES', 'ACLERK', 'Freezer', 'High', '2026-11-01 09:00:00', '2026-11-03 09:00:00', NULL, NULL, 1);
INSERT INTO APTRADEINSPCV (APTRADEINSPCVKEY, APTRADEINSPKEY, COMMENTS, LOCATION, VIOLDTTM) VALUES (150, 154, 'Freezer above -18C', 'Freezer', '2026-11-03 09:30:00');

-- Scheduling, the calendar and the to-do list (keys 500-599): licence TL-5002 is suspended,
-- TL-5003's grace period has ended.
INSERT INTO APTRADELIC (APTRADELICKEY, LICENSENO, BUSINESSNAME, ADDRESS, GROUPNAME, LICENSETYPEKEY, TRADELICSTATUS, GRACEEXPDT) VALUES
  (501, 'TL-5001', 'Sunrise Cafe', '5 Dawn Rd', 'Downtown', 2, 'ACTIVE', NULL),
  (502, 'TL-5002', 'Last Call Tavern', '9 Dusk St', 'Waterfront', 4, 'SUSP', NULL),
  (503, 'TL-5003', 'Stone Masons Ltd', '1 Quarry Rd', 'North', 3, 'ACTIVE', '2026-06-30 00:00:00');
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, LOCATION, SCHEDDTTM, COMPLETEDDTTM, ISASSIGNED) VALUES
  (501, 501, 2, '', '', 'Kitchen', NULL, NULL, 0), (502, 501, 3, '', '', 'Kitchen', NULL, NULL, 0),
  (503, 502, 5, '', '', 'Bar', NULL, NULL, 0), (504, 503, 4, ' ', '', 'Yard', NULL, NULL, 0),
  (505, 501, 2, '', 'JSMITH', 'Dining room', '2026-12-20 09:00:00', NULL, 1), (506, 503, 4, '', 'JSMITH', 'Yard', '2026-12-21 09:00:00', NULL, 1),
  (507, 501, 3, '', 'JSMITH', 'Cellar', '2026-12-22 09:00:00', NULL, 1), (508, 501, 3, '', 'MJONES', 'Kitchen', '2026-12-23 09:00:00', NULL, 1),
  (509, 501, 3, '', 'PLEE', 'Kitchen', '2026-12-31 15:00:00', NULL, 1), (510, 501, 2, '', '', 'Patio', '2026-12-30 10:00:00', NULL, 0),
  (511, 502, 5, '', 'PLEE', 'Bar', '2026-12-29 10:00:00', NULL, 1), (512, 501, 2, '', 'PLEE', 'Store', '2026-12-28 10:00:00', NULL, 1),
  (513, 501, 2, 'PASS', 'PLEE', 'Store', '2026-12-31 16:00:00', '2026-12-31 17:00:00', 1);
-- Recording results. More result codes: a re-inspection, a partial compliance, a compliance that
-- closes open violations itself, and a code no longer in effect.
INSERT INTO INSPRESULT (RESULTCODE, DESCRIPTION, CHECKFORPARTIAL, RESULTACTION, EXPIREDT, AUTOCVSTATUS) VALUES
  ('REINSP', 'Re-inspection required', 0, 2, NULL, NULL), ('PCOMP', 'Partly complied', 1, 1, NULL, NULL),
  ('CLOSE', 'Complied, violations closed', 0, 1, NULL, 'CLOSED'), ('OLDPASS', 'Passed (old code)', 0, 1, '2024-01-01 00:00:00', NULL);
-- Result codes allowed by inspection type on the record-result page (group 1) and the group page
-- (group 0): all but cancelling an initial food inspection.
INSERT INTO FILTERCODE (FILTERCODEKEY, FAMILY, GROUPTYPE, TYPEKEY, CODE)
  SELECT 399 + ROW_NUMBER() OVER (ORDER BY g.G, t.APTRADEINSPTYPEKEY, r.RESULTCODE), 0, g.G, t.APTRADEINSPTYPEKEY, r.RESULTCODE
  FROM INSPTYPE t, INSPRESULT r, (SELECT 0 AS G UNION SELECT 1) g
  WHERE NOT (t.INSPTYPE = 'FOODINIT' AND r.RESULTCODE = 'CANC');
-- Result-code filter groups of the result code popup: food types list their own codes; contractor
-- sites show all codes; liquor types have no group, so all codes show.
INSERT INTO FILTERGROUP (FILTERGROUPKEY, NAME, GROUPTYPE, SHOWALLCODE) VALUES (400, 'FOODRESULTS', 3, 0), (401, 'ALLRESULTS', 3, 1);
INSERT INTO FILTERGROUPINSPTYPE (FGINSPTYPEKEY, FILTERGROUPKEY, APTRADEINSPTYPEKEY) VALUES (400, 400, 2), (401, 400, 3), (402, 401, 4);
INSERT INTO INSPRESULTGROUPLINK (LINKKEY, FILTERGROUPKEY, RESULTCODE) VALUES
  (400, 400, 'PASS'), (401, 400, 'FAIL'), (402, 400, 'PART'), (403, 400, 'REINSP'), (404, 400, 'PCOMP'), (405, 400, 'OLDPASS'), (406, 401, 'PASS');

INSERT INTO APTRADELIC (APTRADELICKEY, LICENSENO, BUSINESSNAME, ADDRESS, GROUPNAME, LICENSETYPEKEY, TRADELICSTATUS) VALUES
  (400, 'TL-4001', 'Blue Plate Diner', '5 Pier St', 'Harbor', 2, 'ACTIVE'),
  (401, 'TL-4002', 'Green Grocer', '9 Mill Rd', 'Uptown', 2, 'ACTIVE'),
  (402, 'TL-4003', 'Quick Roofing', '40 Slate Ave', 'Harbor', 3, 'PENDING');
-- Inspections awaiting results, most assigned to jsmith, two to kdoe.
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, SCHEDULEDBY, LOCATION, PRIORITY, SCHEDDTTM, ISASSIGNED) VALUES
  (410, 400, 2, '', 'JSMITH', 'ACLERK', 'Dining room', 'Normal', '2026-12-18 09:00:00', 1),
  (411, 400, 3, '', 'JSMITH', 'ACLERK', 'Kitchen', 'Normal', '2026-12-18 11:00:00', 1),
  (412, 401, 3, '', 'JSMITH', 'ACLERK', 'Storage', 'High', '2026-12-18 13:00:00', 1),
  (413, 401, 2, '', 'JSMITH', 'ACLERK', 'Counter', 'Normal', '2026-12-19 09:00:00', 1),
  (414, 401, 3, '', 'JSMITH', 'ACLERK', 'Back room', 'Low', '2026-12-19 11:00:00', 1),
  (415, 402, 4, '', 'JSMITH', 'ACLERK', 'Roof', 'Normal', '2026-12-19 13:00:00', 1),
  (416, 400, 2, '', 'JSMITH', 'ACLERK', 'Patio', 'Normal', '2026-12-20 09:00:00', 1),
  (417, 401, 3, '', 'JSMITH', 'ACLERK', 'Freezer', 'Normal', '2026-12-20 11:00:00', 1),
  (418, 400, 3, '', 'JSMITH', 'ACLERK', 'Cellar', 'Normal', '2026-12-20 13:00:00', 1),
  (419, 402, 4, '', 'JSMITH', 'ACLERK', 'Yard', 'Normal', '2026-12-21 09:00:00', 1),
  (420, 402, 4, '', 'KDOE', 'ACLERK', 'Gutters', 'Normal', '2026-12-21 11:00:00', 1),
  (421, 400, 3, '', 'KDOE', 'ACLERK', 'Pantry', 'Normal', '2026-12-21 13:00:00', 1);
-- Code violations (keys 300-399): types by inspection type, codes, statuses; three inspections
-- with violations and log entries.
INSERT INTO CODEVIOLTYPE (CVTYPEKEY, CVTYPE, DESCRIPTION, APTRADEINSPTYPEKEY) VALUES
  (300, 'SANIT', 'Sanitation', 2), (301, 'TEMP', 'Temperature control', 2), (302, 'SANITRE', 'Sanitation follow-up', 3),
  (303, 'SAFETY', 'Site safety', 4), (304, 'SIGN', 'Signage', 5);
INSERT INTO CODEVIOL (CODEVIOLKEY, CODE, DESCRIPTION, CODETEXT, CVTYPEKEY, EFFECTIVEDT, EXPIREDT) VALUES
  (300, 'FC-3-501', 'Cold holding', 'Cold food is held at 5C or below.', 301, '2020-01-01 00:00:00', NULL),
  (301, 'FC-4-601', 'Clean food contact surfaces', 'Surfaces that touch food are clean.', 300, '2020-01-01 00:00:00', NULL),
  (302, 'FC-6-501', 'Pest control', 'The premises are free of pests.', 300, '2020-01-01 00:00:00', NULL),
  (303, 'FC-2-301', 'Hand washing (old)', 'Staff wash hands.', 300, '2015-01-01 00:00:00', '2021-01-01 00:00:00'),
  (304, 'BC-1001', 'Guard rails', 'Scaffolds have guard rails.', 303, '2020-01-01 00:00:00', NULL),
  (305, 'LQ-201', 'Age warning sign', 'The age warning sign is posted.', 304, '2020-01-01 00:00:00', NULL);
INSERT INTO CVSTATUS (CVSTATUS, DESCRIPTION) VALUES ('OPEN', 'Open'), ('CORR', 'Corrected'), ('CLOSED', 'Closed');
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, INSPECTEDBY, RESULTBY, SCHEDULEDBY,
    LOCATION, PRIORITY, TIMEPREF, CALLDTTM, SCHEDDTTM, STARTDTTM, COMPLETEDDTTM, RESULTDTTM, ISASSIGNED) VALUES
  (300, 12, 2, 'FAIL', 'PLEE', 'PLEE', 'PLEE', 'ACLERK', 'Kitchen', 'High', 'AM', '2026-11-20 08:00:00', '2026-11-24 09:00:00',
     '2026-11-24 09:00:00', '2026-11-24 11:00:00', '2026-11-24 11:00:00', 1),
  (301, 13, 4, 'FAIL', 'PLEE', 'PLEE', 'PLEE', 'ACLERK', 'Site C', 'Normal', 'PM', '2026-11-21 08:00:00', '2026-11-25 13:00:00',
     '2026-11-25 13:00:00', '2026-11-25 15:00:00', '2026-11-25 15:00:00', 1),
  (302, 11, 2, '', 'PLEE', NULL, NULL, 'ACLERK', 'Kitchen', 'Normal', 'AM', '2026-11-22 08:00:00', '2026-12-18 09:00:00', NULL, NULL, NULL, 1);
INSERT INTO APTRADEINSPCV (APTRADEINSPCVKEY, APTRADEINSPKEY, CODEVIOLKEY, CVSTATUS, VIOLDTTM, STATUSDTTM, LOCATION, COMMENTS) VALUES
  (300, 300, 300, ' ', '2026-11-24 09:30:00', '2026-11-24 09:30:00', 'Walk-in fridge', 'Fridge at 9C'),
  (301, 300, 302, ' ', '2026-11-24 10:00:00', '2026-11-24 10:00:00', 'Store room', NULL),
  (302, 301, 304, ' ', '2026-11-25 13:30:00', '2026-11-25 13:30:00', 'North face', 'No top rail'),
  (303, 302, 301, ' ', '2026-11-22 09:00:00', '2026-11-22 09:00:00', 'Prep table', NULL);
INSERT INTO APTRADEINSPLOG (APTRADEINSPLOGKEY, APTRADEINSPKEY, APTRADELICKEY, LOGTYPE, FROMDTTM, TODTTM, TOTALTIME, STARTEDBY, STOPPEDBY, COMMENTS) VALUES
  (300, 300, 12, 'TRAVEL', '2026-11-24 08:30:00', '2026-11-24 09:00:00', 0.5, 'PLEE', 'PLEE', 'Drive to site'),
  (301, 300, 12, 'ONSITE', '2026-11-24 09:00:00', '2026-11-24 11:00:00', 2, 'PLEE', 'PLEE', NULL),
  (302, 301, 13, 'ONSITE', '2026-11-25 13:00:00', '2026-11-25 15:00:00', 2, 'PLEE', 'PLEE', NULL),
  (303, 302, 11, 'TRAVEL', '2026-11-22 08:00:00', '2026-11-22 08:20:00', 0.3, 'PLEE', 'PLEE', NULL);
-- kdoe may see the violations and the log of initial food inspections, in the viewer and when
-- recording results, but not change them.
INSERT INTO ACCESSRIGHT (USERID, ACCPATH) VALUES
  ('kdoe', 'CDR/Trade License/License Types/FOOD/Inspection/FOODINIT/View Inspection/View Code Violations/View Code Violations/View Code Violations'),
  ('kdoe', 'CDR/Trade License/License Types/FOOD/Inspection/FOODINIT/View Inspection/View Log/View Log/View Log'),
  ('kdoe', 'CDR/Trade License/License Types/FOOD/Inspection/FOODINIT/Record Inspection Results/View Code Violations/View Code Violations/View Code Violations'),
  ('kdoe', 'CDR/Trade License/License Types/FOOD/Inspection/FOODINIT/Record Inspection Results/View Log/View Log/View Log');
-- Inspection viewer: licences 201 (food) and 202 (liquor, suspended) with their inspections, the
-- detail types (201-203 of inspections, 201-203 of licences; the legacy types have no access
-- item, so no one may delete their rows), details, detail log, attachments.
INSERT INTO APTRADELIC (APTRADELICKEY, LICENSENO, BUSINESSNAME, ADDRESS, GROUPNAME, LICENSETYPEKEY, TRADELICSTATUS) VALUES
  (201, 'TL-9001', 'Baker Street Deli', '5 Baker St', 'Downtown', 2, 'ACTIVE'), (202, 'TL-9002', 'Sunset Lounge', '9 Pier Rd', 'Waterfront', 4, 'SUSP');
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, INSPECTEDBY, RESULTBY, SCHEDULEDBY,
    LOCATION, PRIORITY, TIMEPREF, CALLDTTM, SCHEDDTTM, RESULTDTTM, COMMENTS, ISASSIGNED) VALUES
  (201, 201, 2, 'FAIL', 'JSMITH', 'JSMITH', 'JSMITH', 'ACLERK', 'Kitchen', 'High', 'AM', '2026-11-01 09:00:00', '2026-11-03 09:00:00', '2026-11-03 11:00:00', 'Sink leaking', 1),
  (202, 201, 3, '', 'JSMITH', NULL, NULL, 'ACLERK', 'Kitchen', 'Normal', 'AM', '2026-11-04 09:00:00', '2026-12-18 09:00:00', NULL, NULL, 1),
  (203, 201, 3, '', 'MJONES', NULL, NULL, 'ACLERK', 'Store room', 'Normal', 'PM', '2026-11-05 09:00:00', '2026-12-19 14:00:00', NULL, NULL, 1),
  (204, 202, 5, '', 'PLEE', NULL, NULL, 'ACLERK', 'Bar', 'High', 'PM', '2026-11-06 09:00:00', '2026-12-20 15:00:00', NULL, NULL, 1),
  (205, 201, 2, '', 'PLEE', NULL, NULL, 'ACLERK', 'Patio', 'Low', 'AM', '2026-11-07 09:00:00', '2026-12-21 10:00:00', NULL, NULL, 1),
  (206, 201, 2, '', 'PLEE', NULL, NULL, 'ACLERK', 'Cellar', 'Low', 'AM', '2026-11-08 09:00:00', '2026-12-22 10:00:00', NULL, NULL, 1);
INSERT INTO ACCESSITEM (ACCESSID, ACCPATH) VALUES
  (201, 'CDR/Trade License/Inspection Detail Types/Fire Exits/View'), (202, 'CDR/Trade License/Inspection Detail Types/Signage/View'),
  (203, 'CDR/Trade License/License Detail Types/Seating/View'), (204, 'CDR/Trade License/License Detail Types/Patio/View');
INSERT INTO APTRADEINSPDTLTYPE (APTRADEINSPDTLTYPEKEY, DESCRIPTION, APTRADEINSPTYPEKEY, ADDONFORMULAKEY, DISPLAYORDER, ACCESSID) VALUES
  (201, 'Fire Exits', 2, NULL, 1, 201), (202, 'Signage', 2, 2, 2, 202), (203, 'Legacy Remark', 2, NULL, 3, NULL);
INSERT INTO APTRADEINSPDTL (APTRADEINSPDTLKEY, APTRADEINSPKEY, APTRADEINSPDTLTYPEKEY, DETAILVALUE) VALUES
  (201, 201, 201, 'Two exits, both clear'), (202, 201, 202, 'Menu board'), (203, 206, 201, 'One exit'), (204, 206, 203, 'Old remark');
INSERT INTO APTRADEINSPDTLLOG (APTRADEINSPDTLKEY, LOGDTTM, CHANGEDBY, DESCRIPTION) VALUES
  (201, '2026-11-03 10:00:00', 'jsmith', 'Added'), (201, '2026-11-03 11:00:00', 'jsmith', 'Value changed to Two exits, both clear');
INSERT INTO APTRADEINSPATTACH (APTRADEINSPKEY, FILENAME, DESCRIPTION) VALUES (201, 'kitchen.jpg', 'Kitchen sink'), (201, 'report.pdf', 'Inspection report');
INSERT INTO TRADELICDTLTYPE (TRADELICDTLTYPEKEY, DESCRIPTION, LICENSETYPEKEY, ACCESSID) VALUES
  (201, 'Seating Capacity', 2, 203), (202, 'Outdoor Patio', 2, 204), (203, 'Legacy Note', 2, NULL);
INSERT INTO APTRADELICDTL (APTRADELICDTLKEY, APTRADELICKEY, TRADELICDTLTYPEKEY, DETAILVALUE) VALUES
  (201, 201, 201, '40'), (202, 201, 203, 'Old note');
-- kdoe may view the inspection and licence information tabs and the inspection details of initial
-- food inspections, and add signage details, but not edit inspections.
INSERT INTO ACCESSRIGHT (USERID, ACCPATH) VALUES
  ('kdoe', 'CDR/Trade License/License Types/FOOD/Inspection/FOODINIT/View Inspection/View Inspection Details'),
  ('kdoe', 'CDR/Trade License/License Types/FOOD/Inspection/FOODINIT/View Inspection/View License Information'),
  ('kdoe', 'CDR/Trade License/Inspection Detail Types/Signage');
-- Open code violations (blank status) of inspections awaiting results.
INSERT INTO APTRADEINSPCV (APTRADEINSPCVKEY, APTRADEINSPKEY, CODEVIOLKEY, CVSTATUS, VIOLDTTM, LOCATION, COMMENTS) VALUES
  (400, 413, 300, ' ', '2026-12-01 09:00:00', 'Counter fridge', 'Too warm'), (401, 413, 302, ' ', '2026-12-01 09:10:00', 'Sink', NULL),
  (402, 414, 300, ' ', '2026-12-01 10:00:00', 'Back fridge', NULL), (403, 415, 304, ' ', '2026-12-02 13:00:00', 'Roof edge', 'No rail'),
  (404, 419, 304, ' ', '2026-12-02 14:00:00', 'Yard', NULL);
-- More inspections awaiting results (group code violations, the result code popup), an open
-- violation, and a result code no inspection uses.
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, SCHEDULEDBY, LOCATION, PRIORITY, SCHEDDTTM, ISASSIGNED) VALUES
  (422, 401, 3, '', 'JSMITH', 'ACLERK', 'Loading bay', 'Normal', '2026-12-22 09:00:00', 1),
  (423, 402, 4, '', 'JSMITH', 'ACLERK', 'Chimney', 'Normal', '2026-12-22 11:00:00', 1),
  (424, 400, 3, '', 'JSMITH', 'ACLERK', 'Bar', 'Normal', '2026-12-23 09:00:00', 1),
  (425, 401, 3, '', 'JSMITH', 'ACLERK', 'Office', 'Normal', '2026-12-23 11:00:00', 1);
INSERT INTO APTRADEINSPCV (APTRADEINSPCVKEY, APTRADEINSPKEY, CODEVIOLKEY, CVSTATUS, VIOLDTTM, LOCATION, COMMENTS) VALUES
  (405, 422, 300, ' ', '2026-12-03 09:00:00', 'Bay fridge', 'Door seal');
INSERT INTO INSPRESULT (RESULTCODE, DESCRIPTION, CHECKFORPARTIAL, RESULTACTION) VALUES ('UNUSED', 'Never used', 0, 0);
INSERT INTO INSPRESULTGROUPLINK (LINKKEY, FILTERGROUPKEY, RESULTCODE) VALUES (407, 400, 'UNUSED');
-- Recording results for a group (keys 600-699): a code of food re-inspections, initial food
-- inspections (a violation added on the group page), kdoe's inspections with open violations (two
-- he may record, a food one he may not), liquor inspections (no result code group), and a spare
-- result code no inspection uses.
INSERT INTO CODEVIOL (CODEVIOLKEY, CODE, DESCRIPTION, CODETEXT, CVTYPEKEY, EFFECTIVEDT, EXPIREDT) VALUES
  (600, 'FC-4-602', 'Surfaces cleaned again', 'Surfaces found soiled are cleaned again.', 302, '2020-01-01 00:00:00', NULL);
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, SCHEDULEDBY, LOCATION, PRIORITY, SCHEDDTTM, ISASSIGNED) VALUES
  (600, 400, 2, '', 'JSMITH', 'ACLERK', 'Kitchen', 'Normal', '2026-12-24 09:00:00', 1),
  (601, 400, 2, '', 'JSMITH', 'ACLERK', 'Pantry', 'Normal', '2026-12-24 11:00:00', 1),
  (602, 402, 4, '', 'KDOE', 'ACLERK', 'Porch roof', 'Normal', '2026-12-24 13:00:00', 1),
  (603, 402, 4, '', 'KDOE', 'ACLERK', 'Garage roof', 'Normal', '2026-12-24 15:00:00', 1),
  (604, 400, 3, '', 'KDOE', 'ACLERK', 'Cellar', 'Normal', '2026-12-26 09:00:00', 1),
  (605, 15, 5, '', 'JSMITH', 'ACLERK', 'Store', 'Normal', '2026-12-26 11:00:00', 1),
  (606, 15, 5, '', 'JSMITH', 'ACLERK', 'Bar', 'Normal', '2026-12-26 13:00:00', 1);
INSERT INTO APTRADEINSPCV (APTRADEINSPCVKEY, APTRADEINSPKEY, CODEVIOLKEY, CVSTATUS, VIOLDTTM, LOCATION) VALUES
  (600, 602, 304, ' ', '2026-12-04 13:00:00', 'Porch roof'), (601, 603, 304, ' ', '2026-12-04 15:00:00', 'Garage roof'),
  (602, 604, 300, ' ', '2026-12-04 16:00:00', 'Cellar fridge');
INSERT INTO INSPRESULT (RESULTCODE, DESCRIPTION, CHECKFORPARTIAL, RESULTACTION) VALUES ('SPARE', 'Spare', 0, 0);

-- Milestones (keys 700-799): TL-7001 is at milestone 2, TL-7003 at 3, TL-7002 (as every other
-- licence) at none. On the viewer's info tab milestone 2 hides the work type and the number of
-- plans and makes the valuations read-only; milestone 3 hides the occupancy type, the number of
-- pages and the calculated valuation. Their parcels, and the supervisors of the inspectors.
INSERT INTO PROCESSSTATE (PROCESSSTATEKEY, DESCRIPTION) VALUES (2, 'Plan Review'), (3, 'Permit Issued');
INSERT INTO CDRCONSTRAINT (CONSTRAINTKEY, CONTROLTYPE, PROCESSSTATEKEY, SETTING) VALUES
  (700, 17, 2, 1), (701, 19, 2, 1), (702, 15, 2, 2), (703, 14, 2, 2), (704, 22, 3, 1), (705, 20, 3, 1), (706, 14, 3, 1);
INSERT INTO APTRADELIC (APTRADELICKEY, LICENSENO, BUSINESSNAME, ADDRESS, GROUPNAME, LICENSETYPEKEY, TRADELICSTATUS, PROCESSSTATEKEY,
    WORKTYPE, OCCUPANCYTYPE, NOOFPLANS, NOOFPAGES, DECLAREDVAL, CALCVAL, PARCEL, PARCELAREA) VALUES
  (701, 'TL-7001', 'Keystone Framing', '14 Birch Rd', 'North', 3, 'ACTIVE', 2, 'NEW', 'B', 4, 12, 250000, 262500, 'P-7001', 'EAST'),
  (702, 'TL-7002', 'Tidy Plumbing', '3 Canal St', 'Waterfront', 3, 'ACTIVE', NULL, 'ALTER', 'M', 2, 6, 40000, 41200, 'P-7002', 'WEST'),
  (703, 'TL-7003', 'Summit Roofing', '60 Ridge Way', 'North', 3, 'ACTIVE', 3, 'ADD', 'R-3', 3, 9, 90000, 93500, 'P-7003', 'EAST');
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, SCHEDULEDBY, LOCATION, PRIORITY, SCHEDDTTM, ISASSIGNED) VALUES
  (701, 701, 4, '', 'PLEE', 'ACLERK', 'Frame', 'Normal', '2027-01-11 09:00:00', 1),
  (702, 702, 4, '', 'MJONES', 'ACLERK', 'Basement', 'Normal', '2027-01-12 09:00:00', 1),
  (703, 703, 4, '', 'PLEE', 'ACLERK', 'Roof', 'Normal', '2027-01-13 09:00:00', 1);
UPDATE EMPLOYEE SET SUPERVISOR = CASE EMPLOYEEID WHEN 'PLEE' THEN 'MJONES' WHEN 'MJONES' THEN 'JSMITH' END;
-- kdoe may only view the inspection details of food re-inspections: their grid offers no Add.
INSERT INTO ACCESSRIGHT (USERID, ACCPATH) VALUES
  ('kdoe', 'CDR/Trade License/License Types/FOOD/Inspection/FOODRE/View Inspection/View Inspection Details/View Inspection Details');
-- Open code violations (keys 900-999): licence TL-9900 with inspections awaiting results (initial
-- food inspections for a violation added in the viewer, re-inspections for violations added on
-- the group page and for its result lookup) and one on the calendar.
INSERT INTO APTRADELIC (APTRADELICKEY, LICENSENO, BUSINESSNAME, ADDRESS, GROUPNAME, LICENSETYPEKEY, TRADELICSTATUS) VALUES
  (900, 'TL-9900', 'Open Oven', '2 Grove St', 'Uptown', 2, 'ACTIVE');
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, SCHEDULEDBY, LOCATION, PRIORITY, SCHEDDTTM, ISASSIGNED) VALUES
  (900, 900, 2, '', 'JSMITH', 'ACLERK', 'Kitchen', 'Normal', '2027-02-01 09:00:00', 1),
  (901, 900, 2, '', 'JSMITH', 'ACLERK', 'Pantry', 'Normal', '2027-02-01 11:00:00', 1),
  (902, 900, 3, '', 'JSMITH', 'ACLERK', 'Cellar', 'Normal', '2027-02-02 09:00:00', 1),
  (903, 900, 3, '', 'JSMITH', 'ACLERK', 'Bar', 'Normal', '2027-02-02 11:00:00', 1),
  (904, 900, 3, '', 'JSMITH', 'ACLERK', 'Office', 'Normal', '2027-02-03 09:00:00', 1),
  (905, 900, 3, '', 'JSMITH', 'ACLERK', 'Yard', 'Normal', '2027-02-03 11:00:00', 1),
  (906, 900, 3, '', 'JSMITH', 'ACLERK', 'Store', 'Normal', '2027-02-04 09:00:00', 1),
  (907, 900, 3, '', 'JSMITH', 'ACLERK', 'Patio', 'Normal', '2027-02-04 11:00:00', 1),
  (908, 900, 2, '', 'PLEE', 'ACLERK', 'Terrace', 'Normal', '2027-02-10 10:00:00', 1);
-- Moving an unassigned inspection in the calendar (keys 800-899): licence TL-8800.
INSERT INTO APTRADELIC (APTRADELICKEY, LICENSENO, BUSINESSNAME, ADDRESS, GROUPNAME, LICENSETYPEKEY, TRADELICSTATUS) VALUES
  (800, 'TL-8800', 'Corner Deli', '8 Mill Ln', 'Uptown', 2, 'ACTIVE');
INSERT INTO APTRADEINSP (APTRADEINSPKEY, APTRADELICKEY, APTRADEINSPTYPEKEY, RESULTCODE, ASSIGNEDTO, LOCATION, SCHEDDTTM, ISASSIGNED) VALUES
  (800, 800, 2, '', '', 'Counter', '2027-03-01 10:00:00', 0);
