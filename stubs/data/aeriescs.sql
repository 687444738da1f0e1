-- Sample data for the stand-in database (see README.md): central AeriesCS (SQL Server) database, district CD 0 and schools 1 and 2.

-- Schools. E: 0 secondary, 1 elementary; A = 0 lets daily attendance (AL) through.
CREATE TABLE LOC (CD INT, NM VARCHAR, CC VARCHAR, DC VARCHAR, SC VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, LO SMALLINT, HI SMALLINT, E SMALLINT, U SMALLINT, A SMALLINT, DEL BIT);
INSERT INTO LOC VALUES (0, 'Riverside Unified School District', '33', '67215', '0000000', '3380 Fourteenth St', 'Riverside', 'CA', '92501', 0, 12, 0, 0, 0, 0);
INSERT INTO LOC VALUES (1, 'Riverside High School', '33', '67215', '3331234', '4801 Central Ave', 'Riverside', 'CA', '92506', 9, 12, 0, 0, 0, 0);
INSERT INTO LOC VALUES (2, 'Oak Grove Elementary School', '33', '67215', '6031234', '1200 Oak Grove Rd', 'Riverside', 'CA', '92504', 0, 5, 1, 0, 0, 0);

-- Students, one row per school enrollment (SC, SN); ID is the district ID. 2003 has left (TG '*').
CREATE TABLE STU (SC INT, SN INT, ID INT, CID VARCHAR, LN VARCHAR, FN VARCHAR, MN VARCHAR, LNA VARCHAR, FNA VARCHAR, MNA VARCHAR,
  BD DATETIME, SX VARCHAR, RC1 VARCHAR, RC2 VARCHAR, RC3 VARCHAR, ETH VARCHAR, EC VARCHAR, HL VARCHAR, CL VARCHAR, LF VARCHAR,
  ED DATETIME, DD DATETIME, PED VARCHAR, BCY VARCHAR, BST VARCHAR, BCU VARCHAR, DG DATETIME, HSG VARCHAR, VDT DATETIME, VBD VARCHAR,
  EGD DATETIME, SF VARCHAR, TG VARCHAR, GR SMALLINT, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, PG VARCHAR, TL VARCHAR,
  MW VARCHAR, FW VARCHAR, FK INT, CU INT, DEL BIT);
INSERT INTO STU VALUES
  (1, 1, 1001, '1234567890', 'Garcia', 'Maria', 'Elena', '', 'Mari', '',
   '2010-03-14', 'F', '700', '', '', 'Y', '', '01', '01', '3',
   '2025-08-18', '2016-08-22', '12', 'Guadalajara', '', 'MX', NULL, '', '2026-08-03', '1',
   '2028-06-02', '', '', 10, '123 Elm St', 'Riverside', 'CA', '92501', 'Rosa Garcia', '',
   '', '', 7001, 101, 0),
  (1, 2, 1002, '1234567891', 'Nguyen', 'Daniel', 'Minh', '', 'Danny', '',
   '2009-11-02', 'M', '204', '700', '', 'N', '', '02', '00', '4',
   '2025-08-18', '2015-08-19', '14', 'San Jose', 'CA', 'US', NULL, '', '2026-08-03', '2',
   '2027-06-04', 'Jr', '', 11, '456 Maple Dr', 'Riverside', 'CA', '92503', 'Thanh Nguyen', '951-555-0201',
   '951-555-0202', '', 7002, 102, 0),
  (2, 1, 2001, '2234567890', 'Smith', 'Olivia', 'Rose', '', '', '',
   '2018-05-20', 'F', '700', '', '', 'Y', '', '01', '00', '2',
   '2023-08-16', '2023-08-16', '13', 'Riverside', 'CA', 'US', NULL, '', '2026-07-20', '1',
   NULL, '', '', 2, '77 Oak Grove Rd', 'Riverside', 'CA', '92504', 'James Smith', '',
   '', '', 7003, 201, 0),
  (2, 2, 2002, '2234567891', 'Johnson', 'Ethan', '', '', '', '',
   '2020-09-09', 'M', '600', '', '', 'N', '', '00', '00', '1',
   '2026-08-17', '2026-08-17', '15', 'Riverside', 'CA', 'US', NULL, '', '2026-07-27', '1',
   NULL, '', '', 0, '9 Birch Ln', 'Riverside', 'CA', '92504', 'Amy Johnson', '',
   '', '951-555-0302', 7004, 202, 0),
  (2, 3, 2003, '2234567892', 'Brown', 'Liam', 'James', '', '', '',
   '2017-01-30', 'M', '700', '', '', 'N', '', '00', '00', '1',
   '2024-08-14', '2024-08-14', '12', 'Fresno', 'CA', 'US', NULL, '', NULL, '1',
   NULL, '', '*', 3, '20 Ash St', 'Riverside', 'CA', '92504', 'Kate Brown', '951-555-0303',
   '', '', 7005, 202, 0);

-- Supplemental student data (joined by the students query only).
CREATE TABLE SUP (SC INT, SN INT, DEL BIT);
INSERT INTO SUP VALUES (1, 1, 0);

-- Special education by district ID: 1002 (placement 400, transition plan) and 2002 (placement 200).
CREATE TABLE CSE (ID INT, SE VARCHAR, DI VARCHAR, DI2 VARCHAR, PL VARCHAR, ED DATETIME, XD DATETIME, RS VARCHAR, IE DATETIME, PT VARCHAR,
  LI DATETIME, LA DATETIME, XR VARCHAR, MEL VARCHAR, [OR] VARCHAR, TR1 VARCHAR, TSE VARCHAR, LF VARCHAR, TY VARCHAR, SL VARCHAR,
  RD DATETIME, RB VARCHAR, TG1 VARCHAR, TG2 VARCHAR, TG3 VARCHAR, TG4 VARCHAR, PSP VARCHAR, PSE VARCHAR, GP VARCHAR, SF VARCHAR,
  DS VARCHAR, DR VARCHAR, SS VARCHAR, DEL BIT);
INSERT INTO CSE VALUES
  (1002, '3401', '290', '240', '400', '2021-10-05', NULL, '1', '2021-09-20', '100',
   '2026-09-25', '2024-10-01', '', 'Y', '20', 'Y', 'Job shadowing', 'Lee', '10', '',
   '2021-09-01', 'Parent', 'Community college', 'Part-time work', '', '', 'CC', 'Y', 'D', '',
   '3367215', '3367215', '3331234', 0),
  (2002, '3401', '240', '', '200', '2025-11-12', NULL, '1', '2025-10-30', '100',
   '2026-10-15', '2025-10-30', '', 'N', '5', '', '', 'Lee', '10', '',
   '2025-09-22', 'Teacher', '', '', '', '', '', '', '', '',
   '3367215', '3367215', '6031234', 0);

-- Language by district ID (no SC column: the languages query filters on a bare [SC]).
CREATE TABLE LAC (ID INT, SD DATETIME, RD1 DATETIME, L1 VARCHAR, L3 VARCHAR, L4 VARCHAR, USS DATETIME, STS DATETIME, PR VARCHAR, RD4 DATETIME, RD5 DATETIME, SR VARCHAR, USE DATETIME, DEL BIT);
INSERT INTO LAC VALUES (1001, '2016-09-15', NULL, '01', '01', '01', '2016-08-22', '2016-08-22', '2', NULL, NULL, '1', '2015-06-10', 0);
INSERT INTO LAC VALUES (1002, '2015-09-10', '2022-05-16', '02', '02', '02', '2015-08-19', '2015-08-19', '', '2023-05-16', '2024-05-16', '', NULL, 0);
INSERT INTO LAC VALUES (2001, NULL, NULL, '01', '01', '00', '2023-08-16', '2023-08-16', '', NULL, NULL, '', NULL, 0);

CREATE TABLE SSD (SC INT, SN INT, MID VARCHAR, SPN VARCHAR, HMT VARCHAR, DEL BIT);
INSERT INTO SSD VALUES (1, 1, '987654321', '', '', 0);
INSERT INTO SSD VALUES (2, 2, '', '1', '', 0);

-- Programs by permanent ID: 101 = 504 plan, 190 = foster (excluded), 127 = GATE, 122 = Title I (no dates);
-- the deleted 144 row must not show.
CREATE TABLE PGM (PID INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME, ST VARCHAR, ER VARCHAR, SR VARCHAR, DEL BIT);
INSERT INTO PGM VALUES (1001, '101', NULL, NULL, '2025-09-15', NULL, '', '', '', 0);
INSERT INTO PGM VALUES (1001, '190', NULL, NULL, '2024-01-10', NULL, '', '', '', 0);
INSERT INTO PGM VALUES (1002, '127', '2023-09-01', NULL, '2023-10-02', NULL, '', '', '', 0);
INSERT INTO PGM VALUES (1002, '144', '2022-01-10', NULL, '2022-02-01', NULL, '', '', '', 1);
INSERT INTO PGM VALUES (2002, '122', NULL, NULL, NULL, NULL, '', '', '', 0);

-- Meals: 1001 free (FRE, by ID), 2001 reduced (FRM, by SC+SN), 1002 reduced (FAR, by SC+SN).
CREATE TABLE FRE (ID INT, SCL INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME, DEL BIT);
INSERT INTO FRE VALUES (1001, 1, 'F', '2026-07-01', '2027-06-30', '2026-08-17', NULL, 0);
CREATE TABLE FRM (SC INT, SN INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME, DEL BIT);
INSERT INTO FRM VALUES (2, 1, 'R', '2026-07-01', '2027-06-30', '2026-08-17', NULL, 0);
CREATE TABLE FAR (ID INT, SC INT, SN INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME, DEL BIT);
INSERT INTO FAR VALUES (1002, 1, 2, 'R', '2026-07-15', '2027-06-30', '2026-08-20', NULL, 0);

-- Gifted by ID: 2001 (no PGM 127 row, so GTE is used).
CREATE TABLE GTE (ID INT, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME, IDT DATETIME, DEL BIT);
INSERT INTO GTE VALUES (2001, '2025-09-01', NULL, '2025-10-01', NULL, '2025-08-15', 0);

-- Activities: code 600 hours add up to service-learning hours (2.5 + 3).
CREATE TABLE ACT (SC INT, SN INT, CD VARCHAR, DT DATETIME, HR DECIMAL, DEL BIT);
INSERT INTO ACT VALUES (1, 2, '600', '2026-09-19', 2.5, 0);
INSERT INTO ACT VALUES (1, 2, '600', '2026-10-03', 3, 0);
INSERT INTO ACT VALUES (1, 2, '500', '2026-09-26', 10, 0);

-- Enrollments (YR four-digit as the queries compare it with AeriesSchoolYear); TN = classroom teacher.
CREATE TABLE ENR (ID INT, YR SMALLINT, SC INT, SN INT, ED DATETIME, LD DATETIME, GR SMALLINT, ER VARCHAR, AP1 VARCHAR, PR VARCHAR, TN INT, DEL BIT);
INSERT INTO ENR VALUES (1001, 2026, 1, 1, '2026-08-17', NULL, 10, '', '', '', 101, 0);
INSERT INTO ENR VALUES (1002, 2025, 1, 2, '2025-08-18', '2026-06-05', 10, '', '', '', 101, 0);
INSERT INTO ENR VALUES (1002, 2026, 1, 2, '2026-08-17', NULL, 11, '', 'A', '', 102, 0);
INSERT INTO ENR VALUES (2001, 2026, 2, 1, '2026-08-17', NULL, 2, '', '', '1', 201, 0);
INSERT INTO ENR VALUES (2002, 2026, 2, 2, '2026-08-17', '2026-09-04', 0, '110', '', '', 201, 0);
INSERT INTO ENR VALUES (2002, 2026, 2, 2, '2026-09-08', NULL, 0, '', '', '', 202, 0);
INSERT INTO ENR VALUES (2003, 2026, 2, 3, '2026-08-17', '2026-08-28', 3, '160', '', '', 202, 0);

CREATE TABLE TRM (SC INT, TM VARCHAR, D1 DATETIME, D2 DATETIME, DEL BIT);
INSERT INTO TRM VALUES (1, '1', '2026-08-17', '2026-10-16', 0);
INSERT INTO TRM VALUES (1, '2', '2026-10-19', '2026-12-18', 0);
INSERT INTO TRM VALUES (1, '3', '2027-01-05', '2027-03-12', 0);
INSERT INTO TRM VALUES (1, '4', '2027-03-15', '2027-06-04', 0);
INSERT INTO TRM VALUES (1, 'F', '2026-08-17', '2026-12-18', 0);
INSERT INTO TRM VALUES (1, 'S', '2027-01-05', '2027-06-04', 0);
INSERT INTO TRM VALUES (1, 'Y', '2026-08-17', '2027-06-04', 0);
INSERT INTO TRM VALUES (2, 'F', '2026-08-17', '2026-12-18', 0);
INSERT INTO TRM VALUES (2, 'Y', '2026-08-17', '2027-06-04', 0);

-- District course catalog: CP = P gives CP, NA = H gives H, CL 30 gives AP, CL 36 is special ed, TG '*' is inactive.
CREATE TABLE CRS (CN VARCHAR, CO VARCHAR, LO SMALLINT, HI SMALLINT, DC VARCHAR, TG VARCHAR, E1 VARCHAR, NA VARCHAR, CP VARCHAR, CR DECIMAL, MC DECIMAL, CL VARCHAR, NCC VARCHAR, CA1 VARCHAR, DEL BIT);
INSERT INTO CRS VALUES ('1000', 'English 10', 10, 11, 'ENG', '', 'B', '', 'P', 10, 10, '', '', '2101', 0);
INSERT INTO CRS VALUES ('1100', 'Reading Intervention', 1, 3, 'ELM', '', '', '', '', 0, 0, '', '', '', 0);
INSERT INTO CRS VALUES ('2000', 'Algebra II', 10, 12, 'MTH', '', 'C', 'H', '', 5, 5, '', '', '2403', 0);
INSERT INTO CRS VALUES ('3000', 'AP US History', 11, 11, 'SOC', '', 'A', '', 'P', 10, 10, '30', '', '2107', 0);
INSERT INTO CRS VALUES ('4000', 'Resource Support', 9, 12, 'SPED', '', '', '', '', 5, 5, '36', '', '', 0);
INSERT INTO CRS VALUES ('5000', 'Keyboarding', 9, 12, 'CTE', '*', '', '', '', 5, 5, '', '', '', 0);
INSERT INTO CRS VALUES ('9000', 'Physical Education', 0, 12, 'PE', '', '', '', '', 10, 10, '', '', '2900', 0);
INSERT INTO CRS VALUES ('E100', 'Elementary Self-Contained', 0, 5, 'ELM', '', '', '', '', 0, 0, '', '', '1000', 0);

-- District code table (SC 0), one row per TC/FC/CD.
CREATE TABLE COD (SC INT, TC VARCHAR, FC VARCHAR, CD VARCHAR, DE VARCHAR, DEL BIT);
INSERT INTO COD VALUES (0, 'CRS', 'DC', 'ENG', 'English', 0);
INSERT INTO COD VALUES (0, 'CRS', 'DC', 'MTH', 'Mathematics', 0);
INSERT INTO COD VALUES (0, 'CRS', 'DC', 'SOC', 'Social Science', 0);
INSERT INTO COD VALUES (0, 'CRS', 'DC', 'SPED', 'Special Education', 0);
INSERT INTO COD VALUES (0, 'CRS', 'DC', 'PE', 'Physical Education', 0);
INSERT INTO COD VALUES (0, 'CRS', 'DC', 'ELM', 'Elementary', 0);
INSERT INTO COD VALUES (0, 'CON', 'RL', '10', 'Mother', 0);
INSERT INTO COD VALUES (0, 'CON', 'RL', '11', 'Father', 0);
INSERT INTO COD VALUES (0, 'CON', 'RL', '23', 'Emergency Contact', 0);
INSERT INTO COD VALUES (0, 'CON', 'CT1', '01', 'Guardian Phone', 0);
INSERT INTO COD VALUES (0, 'CON', 'CT1', '02', 'Cell Phone', 0);
INSERT INTO COD VALUES (0, 'CON', 'CT1', '03', 'Work Phone', 0);
INSERT INTO COD VALUES (0, 'IMM', 'TT1', 'M', 'Mantoux Skin Test', 0);
INSERT INTO COD VALUES (0, 'IMM', 'TT1', 'Q', 'QuantiFERON Blood Test', 0);
INSERT INTO COD VALUES (0, 'ADS', 'CD', 'DF', 'Defiance/Disruption', 0);
INSERT INTO COD VALUES (0, 'ADS', 'CD', 'WP', 'Weapon Possession', 0);
INSERT INTO COD VALUES (0, 'ADS', 'WT', 'K', 'Knife', 0);
INSERT INTO COD VALUES (0, 'DIS', 'CD', 'TR', 'Truancy Referral', 0);

-- Teachers per school, linked to staff through ID/ID2/ID3 (503 co-teaches at both schools).
CREATE TABLE TCH (SC INT, TN INT, TE VARCHAR, TF VARCHAR, TLN VARCHAR, ID INT, ID2 INT, ID3 INT, DEL BIT);
INSERT INTO TCH VALUES (1, 101, 'Anderson', 'Karen', 'Anderson', 501, NULL, NULL, 0);
INSERT INTO TCH VALUES (1, 102, 'Patel', 'Raj', 'Patel', 502, 503, NULL, 0);
INSERT INTO TCH VALUES (2, 201, 'Wilson', 'Emily', 'Wilson', 601, NULL, NULL, 0);
INSERT INTO TCH VALUES (2, 202, 'Martinez', 'Carlos', 'Martinez', 602, 503, NULL, 0);

-- Staff; 504 teaches nothing and is not a user.
CREATE TABLE STF (ID INT, FN VARCHAR, LN VARCHAR, MN VARCHAR, SX VARCHAR, BD DATETIME, EM VARCHAR, SID VARCHAR, LNP VARCHAR, FNP VARCHAR, MNP VARCHAR,
  RC1 VARCHAR, ETH VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, TI VARCHAR, EL VARCHAR, HD DATETIME, LD DATETIME, TG VARCHAR, DEL BIT);
INSERT INTO STF VALUES (501, 'Karen', 'Anderson', 'L', 'F', '1980-04-12', 'kanderson@rusd.example.org', '1000501', 'Smith', '', '', '700', 'N', '12 Park Pl', 'Riverside', 'CA', '92501', 'Teacher', 'MA', '2005-08-15', NULL, '', 0);
INSERT INTO STF VALUES (502, 'Raj', 'Patel', '', 'M', '1975-09-30', 'rpatel@rusd.example.org', '1000502', '', '', '', '201', 'N', '88 Lime St', 'Riverside', 'CA', '92506', 'Teacher', 'BA', '2010-08-16', NULL, '', 0);
INSERT INTO STF VALUES (503, 'Susan', 'Lee', 'M', 'F', '1988-02-05', 'slee@rusd.example.org', '1000503', '', '', '', '202', 'N', '5 Cedar Ct', 'Corona', 'CA', '92879', 'Special Education Teacher', 'MA', '2015-08-17', NULL, '', 0);
INSERT INTO STF VALUES (504, 'Mark', 'Davis', '', 'M', '1970-06-06', 'mdavis@rusd.example.org', '1000504', '', '', '', '700', 'Y', '301 Olive Ave', 'Riverside', 'CA', '92501', 'Counselor', 'MS', '2000-08-21', NULL, '', 0);
INSERT INTO STF VALUES (601, 'Emily', 'Wilson', 'A', 'F', '1990-12-01', 'ewilson@rusd.example.org', '1000601', '', '', '', '700', 'N', '14 Oak St', 'Riverside', 'CA', '92504', 'Teacher', 'BA', '2018-08-13', NULL, '', 0);
INSERT INTO STF VALUES (602, 'Carlos', 'Martinez', '', 'M', '1983-07-22', 'cmartinez@rusd.example.org', '1000602', '', '', '', '700', 'Y', '230 Vine St', 'Riverside', 'CA', '92507', 'Teacher', 'MA', '2012-08-20', NULL, '', 0);

-- Master schedule of school 1 (school 2 has none).
CREATE TABLE MST (SC INT, SE INT, SM VARCHAR, CN VARCHAR, TN INT, PD SMALLINT, RM VARCHAR, DEL BIT);
INSERT INTO MST VALUES (1, 1, 'Y', '1000', 101, 1, '101', 0);
INSERT INTO MST VALUES (1, 2, 'F', '2000', 102, 2, '204', 0);
INSERT INTO MST VALUES (1, 3, 'Y', '3000', 101, 3, '101', 0);
INSERT INTO MST VALUES (1, 4, 'S', '4000', 102, 4, '110', 0);

CREATE TABLE CAR (SC INT, SN INT, SE INT, PD SMALLINT, CN VARCHAR, DS DATETIME, DE DATETIME, DEL BIT);
INSERT INTO CAR VALUES (1, 1, 1, 1, '1000', '2026-08-17', '2027-06-04', 0);
INSERT INTO CAR VALUES (1, 1, 2, 2, '2000', '2026-08-17', '2026-12-18', 0);
INSERT INTO CAR VALUES (1, 2, 1, 1, '1000', '2026-08-17', '2027-06-04', 0);
INSERT INTO CAR VALUES (1, 2, 3, 3, '3000', '2026-08-17', '2027-06-04', 0);
INSERT INTO CAR VALUES (1, 2, 4, 4, '4000', '2027-01-05', '2027-06-04', 0);

-- Sections scheduled for the coming year, read before the first day of school.
CREATE TABLE SEC (SC INT, SN INT, SE INT, DEL BIT);
INSERT INTO SEC VALUES (1, 1, 1, 0);
INSERT INTO SEC VALUES (1, 2, 3, 0);

-- School 3 is not configured: its student's period attendance must stay out of every extract.
INSERT INTO STU VALUES
  (3, 1, 3001, '3234567890', 'Perez', 'Ana', '', '', '', '',
   '2011-04-01', 'F', '700', '', '', 'N', '', '00', '00', '1',
   '2026-08-17', '2026-08-17', '12', 'Riverside', 'CA', 'US', NULL, '', NULL, '1',
   NULL, '', '', 9, '1 Mesa Dr', 'Riverside', 'CA', '92501', 'Luis Perez', '',
   '', '', 7006, 301, 0);
INSERT INTO CAR VALUES (3, 1, 1, 1, '1000', '2026-08-17', '2027-06-04', 0);

-- Contacts by permanent ID: 1001's primary mother (no address: the student's is used) and
-- emergency contact; 2001's father. 1002 and 2002 get theirs from the STU parent fields.
CREATE TABLE CON (PID INT, SQ INT, NM VARCHAR, FN VARCHAR, LN VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, TL VARCHAR, WP VARCHAR, CP VARCHAR,
  CT1 VARCHAR, CN1 VARCHAR, CT2 VARCHAR, CN2 VARCHAR, CT3 VARCHAR, CN3 VARCHAR, CT4 VARCHAR, CN4 VARCHAR, RL VARCHAR, EM VARCHAR, CL VARCHAR, CD VARCHAR, DEL BIT);
INSERT INTO CON VALUES (1001, 1, '', 'Rosa', 'Garcia', '', '', '', '', '', '', '', '02', '951-555-0101', '01', '951-555-0102', '', '', '', '', '10', 'rosa.garcia@example.com', '01', 'P', 0);
INSERT INTO CON VALUES (1001, 2, 'Lucia Ramos', '', '', '45 Pine Ave', 'Riverside', 'CA', '92501', '951-555-0103', '', '', '', '', '', '', '', '', '', '', '23', '', '01', 'E', 0);
INSERT INTO CON VALUES (2001, 1, '', 'James', 'Smith', '77 Oak Grove Rd', 'Riverside', 'CA', '92504', '', '951-555-0301', '951-555-0304', '', '', '', '', '', '', '', '', '11', 'jsmith@example.com', '00', 'P', 0);

-- Course history by permanent ID. YR is two-digit; TE names a TDF column; site 987 has no LOC row, only CHI.
CREATE TABLE HIS (PID INT, CN VARCHAR, CO VARCHAR, YR SMALLINT, ST INT, TE VARCHAR, GR SMALLINT, MK VARCHAR, CR DECIMAL, CC DECIMAL, CI VARCHAR, DEL BIT);
INSERT INTO HIS VALUES (1001, '9000', 'PHYS ED 9', 25, 1, '0', 9, 'A', 10, 10, 'G', 0);
INSERT INTO HIS VALUES (1001, '2050', 'ALGEBRA 1', 24, 987, '0', 8, 'B', 10, 10, 'S', 0);
INSERT INTO HIS VALUES (1002, '1000', 'ENGLISH 10', 25, 1, '1', 10, 'B+', 5, 5, 'O', 0);
INSERT INTO HIS VALUES (1002, '1000', 'ENGLISH 10', 25, 1, '2', 10, 'A-', 5, 5, 'O', 0);
INSERT INTO HIS VALUES (2001, 'E100', 'GRADE 1', 25, 2, '0', 1, 'P', 0, 0, 'S', 0);

CREATE TABLE CHI (SCH INT, NM VARCHAR, DEL BIT);
INSERT INTO CHI VALUES (1, 'Riverside High School', 0);
INSERT INTO CHI VALUES (2, 'Oak Grove Elementary School', 0);
INSERT INTO CHI VALUES (987, 'Lincoln Middle School', 0);

CREATE TABLE TDF (SC INT, CD VARCHAR, S0 VARCHAR, S1 VARCHAR, S2 VARCHAR, S3 VARCHAR, S4 VARCHAR, S5 VARCHAR, S6 VARCHAR, S7 VARCHAR, S8 VARCHAR, DEL BIT);
INSERT INTO TDF VALUES (1, '', 'Year', 'Semester 1', 'Semester 2', 'Quarter 1', 'Quarter 2', 'Quarter 3', 'Quarter 4', 'Summer', 'Intersession', 0);
INSERT INTO TDF VALUES (2, '', 'Year', 'Trimester 1', 'Trimester 2', 'Trimester 3', '', '', '', 'Summer', '', 0);
-- A deleted term definition: its names must not reach transcripts.
INSERT INTO TDF VALUES (1, '', 'Old Year', 'Old Semester 1', 'Old Semester 2', '', '', '', '', '', '', 1);

-- Attendance codes per school; TY sets the flags (2 excused, 4 irregular, 5 tardy, 6 present, 8 tardy not counted).
CREATE TABLE ABS (SC INT, CD VARCHAR, TI VARCHAR, TY SMALLINT, DEL BIT);
INSERT INTO ABS VALUES (1, 'A', 'Unexcused Absence', 4, 0);
INSERT INTO ABS VALUES (1, 'E', 'Excused Absence', 2, 0);
INSERT INTO ABS VALUES (1, 'T', 'Tardy', 5, 0);
INSERT INTO ABS VALUES (1, 'L', 'Late Over 30 Minutes', 8, 0);
INSERT INTO ABS VALUES (1, 'X', 'School Activity', 6, 0);
INSERT INTO ABS VALUES (2, 'A', 'Unexcused Absence', 4, 0);
INSERT INTO ABS VALUES (2, 'E', 'Excused Absence', 2, 0);
INSERT INTO ABS VALUES (2, 'T', 'Tardy', 5, 0);
INSERT INTO ABS VALUES (2, 'I', 'Illness', 2, 0);

CREATE TABLE DAY (SC INT, MO SMALLINT, DT DATETIME, DEL BIT);
INSERT INTO DAY VALUES (1, 1, '2026-08-17', 0);
INSERT INTO DAY VALUES (1, 1, '2026-08-20', 0);
INSERT INTO DAY VALUES (1, 1, '2026-09-11', 0);
INSERT INTO DAY VALUES (1, 2, '2026-09-14', 0);
INSERT INTO DAY VALUES (1, 2, '2026-10-09', 0);
INSERT INTO DAY VALUES (1, 3, '2026-10-12', 0);
INSERT INTO DAY VALUES (1, 3, '2026-11-06', 0);
INSERT INTO DAY VALUES (2, 1, '2026-08-17', 0);
INSERT INTO DAY VALUES (2, 1, '2026-09-11', 0);
INSERT INTO DAY VALUES (2, 2, '2026-09-14', 0);
INSERT INTO DAY VALUES (2, 2, '2026-10-09', 0);

-- School 1: period codes A0-A9 (period = CAR.PD, date within CAR.DS-DE; the A6 mark has no class).
-- School 2: daily codes in AL (the blank one and 2003's drop out).
CREATE TABLE ATT (SC INT, SN INT, DT DATETIME, CD VARCHAR, AL VARCHAR, A0 VARCHAR, A1 VARCHAR, A2 VARCHAR, A3 VARCHAR, A4 VARCHAR, A5 VARCHAR, A6 VARCHAR, A7 VARCHAR, A8 VARCHAR, A9 VARCHAR, DEL BIT);
INSERT INTO ATT VALUES (1, 1, '2026-08-20', '', '', '', 'A', 'A', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (1, 1, '2026-09-16', '', '', '', '', 'E', '', '', '', 'A', '', '', '', 0);
INSERT INTO ATT VALUES (1, 2, '2026-09-15', '', '', '', '', '', 'T', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (1, 2, '2026-10-07', 'A', '', '', 'A', '', 'A', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 1, '2026-08-25', 'A', 'A', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 1, '2026-09-16', 'I', 'I', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 2, '2026-09-03', 'T', 'T', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 2, '2026-10-01', '', '', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 3, '2026-08-26', 'A', 'A', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (3, 1, '2026-08-20', '', '', '', 'A', '', '', '', '', '', '', '', '', 0);

-- Immunizations by permanent ID. Dose dates (P polio, D DTP, DB booster, A MMR, Y HIB, I hep B, HA hep A, V varicella, TB Td),
-- TB tests in two slots (TT1/T1/T3/M1/B1/N1 and TT2/T2/T4/M2/B2/N2; B = X is positive) and summary fields.
CREATE TABLE IMM (PID INT, P1 DATETIME, P2 DATETIME, P3 DATETIME, P4 DATETIME, P5 DATETIME, D1 DATETIME, D2 DATETIME, D3 DATETIME, D4 DATETIME, D5 DATETIME, DB DATETIME,
  A1 DATETIME, A2 DATETIME, A3 DATETIME, Y1 DATETIME, Y2 DATETIME, Y3 DATETIME, Y4 DATETIME, I1 DATETIME, I2 DATETIME, I3 DATETIME, I4 DATETIME,
  HA1 DATETIME, HA2 DATETIME, V1 DATETIME, V2 DATETIME, TB DATETIME,
  TT1 VARCHAR, T1 DATETIME, T3 DATETIME, M1 VARCHAR, B1 VARCHAR, N1 VARCHAR, TT2 VARCHAR, T2 DATETIME, T4 DATETIME, M2 VARCHAR, B2 VARCHAR, N2 VARCHAR,
  S1 VARCHAR, SD DATETIME, SE DATETIME, E1 VARCHAR, E2 VARCHAR, E3 VARCHAR, VE VARCHAR, VED DATETIME, DEL BIT);
INSERT INTO IMM (PID, P1, P2, P3, D1, D2, A1, A2, V1, V2, TB, TT1, T1, T3, M1, B1, N1, TT2, T2, T4, M2, B2, N2, S1, SD, SE, E1, E2, E3, VE, VED, DEL)
  VALUES (1001, '2010-05-14', '2010-07-14', '2011-01-10', '2010-05-14', '2010-07-14', '2011-03-14', '2014-08-01', '2011-03-14', '2014-08-01', '2021-09-01',
          'M', '2026-08-10', '2026-08-12', '0', '', 'X', 'Q', '2025-08-01', '2025-08-03', '', '', 'X',
          'Y', '2021-09-01', '2026-08-01', 'N', '', '', '', NULL, 0);
INSERT INTO IMM (PID, P1, P2, D1, A1, Y1, I1, I2, HA1, TB, TT1, T1, T3, M1, B1, N1, S1, SD, SE, E1, E2, E3, VE, VED, DEL)
  VALUES (2001, '2018-07-20', '2018-09-20', '2018-07-20', '2019-05-20', '2018-07-20', '2018-05-21', '2018-06-21', '2019-05-20', NULL,
          'M', '2026-08-05', '2026-08-07', '12', 'X', '', 'N', NULL, NULL, '', '', 'Y', 'Y', '2020-01-15', 0);

-- Discipline: ADS by school + SN (1002's weapon incident has an expulsion, EXP), DIS by permanent ID.
-- RF / UN is the referrer.
CREATE TABLE ADS (SC INT, SN INT, SQ INT, SCL INT, RF VARCHAR, DT DATETIME, CD VARCHAR, LCN VARCHAR, CO VARCHAR, CO2 VARCHAR, WT VARCHAR, DEL BIT);
INSERT INTO ADS VALUES (1, 1, 1, 1, 'Anderson', '2026-09-10', 'DF', 'CL', 'Disrupted class', 'Parent contacted', '', 0);
INSERT INTO ADS VALUES (1, 2, 1, 1, 'Patel', '2026-10-02', 'WP', 'PK', 'Knife found in backpack', 'Sent home', 'K', 0);
CREATE TABLE EXP (SC INT, SN INT, SQ INT, CO VARCHAR, CHD DATETIME, BHD DATETIME, EMC VARCHAR, DEL BIT);
INSERT INTO EXP VALUES (1, 2, 1, 'Expulsion recommended', '2026-10-09', '2026-10-20', 'S', 0);
CREATE TABLE DIS (PID INT, SCL INT, UN VARCHAR, DT DATETIME, CD VARCHAR, CO VARCHAR, DEL BIT);
INSERT INTO DIS VALUES (2001, 2, 'ewilson', '2026-09-18', 'TR', 'Repeated unexcused absences', 0);
