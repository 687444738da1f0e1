-- Sample data for the stand-in database (see README.md): Access file of school 1, Riverside High School (secondary, LOC.E = 0, master schedule).

CREATE TABLE LOC (CD INT, NM VARCHAR, CC VARCHAR, DC VARCHAR, SC VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, LO SMALLINT, HI SMALLINT, E SMALLINT, U SMALLINT, A SMALLINT);
INSERT INTO LOC VALUES (1, 'Riverside High School', '33', '67215', '3331234', '4801 Central Ave', 'Riverside', 'CA', '92506', 9, 12, 0, 0, 0);

-- Students. LF is the fluency code LangFluencyXREF translates (3 = EL, 4 = RFEP).
-- 1001 has CON contacts; 1002 has parent fields (PG/TL/MW) instead.
CREATE TABLE STU (ID INT, SC INT, SN INT, CID VARCHAR, LN VARCHAR, FN VARCHAR, MN VARCHAR, LNA VARCHAR, FNA VARCHAR, MNA VARCHAR,
  BD DATETIME, SX VARCHAR, RC1 VARCHAR, RC2 VARCHAR, RC3 VARCHAR, ETH VARCHAR, EC VARCHAR, HL VARCHAR, CL VARCHAR, LF VARCHAR,
  ED DATETIME, DD DATETIME, PED VARCHAR, BCY VARCHAR, BST VARCHAR, BCU VARCHAR, DG DATETIME, HSG VARCHAR, VDT DATETIME, VBD VARCHAR,
  EGD DATETIME, SF VARCHAR, TG VARCHAR, GR SMALLINT, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, PG VARCHAR, TL VARCHAR,
  MW VARCHAR, FW VARCHAR, FK INT, CU INT, DEL BIT);
INSERT INTO STU VALUES
  (1001, 1, 1, '1234567890', 'Garcia', 'Maria', 'Elena', '', 'Mari', '',
   '2010-03-14', 'F', '700', '', '', 'Y', '', '01', '01', '3',
   '2025-08-18', '2016-08-22', '12', 'Guadalajara', '', 'MX', NULL, '', '2026-08-03', '1',
   '2028-06-02', '', '', 10, '123 Elm St', 'Riverside', 'CA', '92501', 'Rosa Garcia', '',
   '', '', 7001, 101, 0),
  (1002, 1, 2, '1234567891', 'Nguyen', 'Daniel', 'Minh', '', 'Danny', '',
   '2009-11-02', 'M', '204', '700', '', 'N', '', '02', '00', '4',
   '2025-08-18', '2015-08-19', '14', 'San Jose', 'CA', 'US', NULL, '', '2026-08-03', '2',
   '2027-06-04', 'Jr', '', 11, '456 Maple Dr', 'Riverside', 'CA', '92503', 'Thanh Nguyen', '951-555-0201',
   '951-555-0202', '', 7002, 102, 0);

-- Special education: 1002 (placement 400).
CREATE TABLE CSE (SN INT, DI VARCHAR, DI2 VARCHAR, SE VARCHAR, PL VARCHAR, ED DATETIME, XD DATETIME, RS VARCHAR);
INSERT INTO CSE VALUES (2, '290', '240', '3401', '400', '2021-10-05', NULL, '1');

-- Language: 1001 English learner, 1002 reclassified in 2022.
CREATE TABLE LAC (SN INT, SD DATETIME, RD1 DATETIME, L1 VARCHAR, L3 VARCHAR, L4 VARCHAR, USS DATETIME, STS DATETIME, PR VARCHAR, RD4 DATETIME, RD5 DATETIME, SR VARCHAR, USE DATETIME);
INSERT INTO LAC VALUES (1, '2016-09-15', NULL, '01', '01', '01', '2016-08-22', '2016-08-22', '2', NULL, NULL, '1', '2015-06-10');
INSERT INTO LAC VALUES (2, '2015-09-10', '2022-05-16', '02', '02', '02', '2015-08-19', '2015-08-19', '', '2023-05-16', '2024-05-16', '', NULL);

CREATE TABLE SSD (SN INT, MID VARCHAR, SPN VARCHAR, HMT VARCHAR);
INSERT INTO SSD VALUES (1, '987654321', '', '');

-- Programs: 101 = 504 plan, 190 = foster (in ProgramExclusions), 127 = GATE.
CREATE TABLE PGM (SN INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME, ST VARCHAR, ER VARCHAR, SR VARCHAR, SQ INT);
INSERT INTO PGM VALUES (1, '101', NULL, NULL, '2025-09-15', NULL, '', '', '', 1);
INSERT INTO PGM VALUES (1, '190', NULL, NULL, '2024-01-10', NULL, '', '', '', 2);
INSERT INTO PGM VALUES (2, '127', '2023-09-01', NULL, '2023-10-02', NULL, '', '', '', 1);

-- Same FAR row as in the district file, for the students extract (SN 2 = 1002, reduced).
CREATE TABLE FAR (ID INT, SC INT, SN INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME);
INSERT INTO FAR VALUES (1002, 1, 2, 'R', '2026-07-15', '2027-06-30', '2026-08-20', NULL);

-- Activities: code 600 hours add up to service-learning hours (2.5 + 3); code 500 does not count.
CREATE TABLE ACT (SN INT, CD VARCHAR, DT DATETIME, HR DECIMAL);
INSERT INTO ACT VALUES (2, '600', '2026-09-19', 2.5);
INSERT INTO ACT VALUES (2, '600', '2026-10-03', 3);
INSERT INTO ACT VALUES (2, '500', '2026-09-26', 10);

CREATE TABLE TRM (TM VARCHAR, D1 DATETIME, D2 DATETIME);
INSERT INTO TRM VALUES ('1', '2026-08-17', '2026-10-16');
INSERT INTO TRM VALUES ('2', '2026-10-19', '2026-12-18');
INSERT INTO TRM VALUES ('3', '2027-01-05', '2027-03-12');
INSERT INTO TRM VALUES ('4', '2027-03-15', '2027-06-04');
INSERT INTO TRM VALUES ('F', '2026-08-17', '2026-12-18');
INSERT INTO TRM VALUES ('S', '2027-01-05', '2027-06-04');
INSERT INTO TRM VALUES ('Y', '2026-08-17', '2027-06-04');

-- Courses: CP = P gives CP, NA = H gives H, CL 30 gives AP, CL 36 is special ed, TG '*' is inactive.
CREATE TABLE CRS (CN VARCHAR, CO VARCHAR, LO SMALLINT, HI SMALLINT, DC VARCHAR, TG VARCHAR, E1 VARCHAR, NA VARCHAR, CP VARCHAR, CR DECIMAL, MC DECIMAL, CL VARCHAR, NCC VARCHAR, CA1 VARCHAR);
INSERT INTO CRS VALUES ('1000', 'English 10', 10, 11, 'ENG', '', 'B', '', 'P', 10, 10, '', '', '2101');
INSERT INTO CRS VALUES ('2000', 'Algebra II', 10, 12, 'MTH', '', 'C', 'H', '', 5, 5, '', '', '2403');
INSERT INTO CRS VALUES ('3000', 'AP US History', 11, 11, 'SOC', '', 'A', '', 'P', 10, 10, '30', '', '2107');
INSERT INTO CRS VALUES ('4000', 'Resource Support', 9, 12, 'SPED', '', '', '', '', 5, 5, '36', '', '');
INSERT INTO CRS VALUES ('5000', 'Keyboarding', 9, 12, 'CTE', '*', '', '', '', 5, 5, '', '', '');
INSERT INTO CRS VALUES ('9000', 'Physical Education', 9, 12, 'PE', '', '', '', '', 10, 10, '', '', '2900');

-- Code tables: course departments, contact relationships (RL) and contact phone types (CT1, also used for CT2-CT4; 01 = legal guardian).
CREATE TABLE COD (TC VARCHAR, FC VARCHAR, CD VARCHAR, DE VARCHAR);
INSERT INTO COD VALUES ('CRS', 'DC', 'ENG', 'English');
INSERT INTO COD VALUES ('CRS', 'DC', 'MTH', 'Mathematics');
INSERT INTO COD VALUES ('CRS', 'DC', 'SOC', 'Social Science');
INSERT INTO COD VALUES ('CRS', 'DC', 'SPED', 'Special Education');
INSERT INTO COD VALUES ('CRS', 'DC', 'PE', 'Physical Education');
INSERT INTO COD VALUES ('CON', 'RL', '10', 'Mother');
INSERT INTO COD VALUES ('CON', 'RL', '11', 'Father');
INSERT INTO COD VALUES ('CON', 'RL', '23', 'Emergency Contact');
INSERT INTO COD VALUES ('CON', 'CT1', '01', 'Guardian Phone');
INSERT INTO COD VALUES ('CON', 'CT1', '02', 'Cell Phone');
INSERT INTO COD VALUES ('CON', 'CT1', '03', 'Work Phone');

-- Teachers link to staff through ID/ID2/ID3; 502's sections are co-taught by 503. Staff 504 teaches nothing.
CREATE TABLE TCH (TN INT, TE VARCHAR, TF VARCHAR, TLN VARCHAR, ID INT, ID2 INT, ID3 INT);
INSERT INTO TCH VALUES (101, 'Anderson', 'Karen', 'Anderson', 501, NULL, NULL);
INSERT INTO TCH VALUES (102, 'Patel', 'Raj', 'Patel', 502, 503, NULL);

CREATE TABLE STF (ID INT, FN VARCHAR, LN VARCHAR, MN VARCHAR, SX VARCHAR, BD DATETIME, EM VARCHAR, SID VARCHAR, LNP VARCHAR, FNP VARCHAR, MNP VARCHAR,
  RC1 VARCHAR, ETH VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, TI VARCHAR, EL VARCHAR, HD DATETIME, LD DATETIME, TG VARCHAR);
INSERT INTO STF VALUES (501, 'Karen', 'Anderson', 'L', 'F', '1980-04-12', 'kanderson@rusd.example.org', '1000501', 'Smith', '', '', '700', 'N', '12 Park Pl', 'Riverside', 'CA', '92501', 'Teacher', 'MA', '2005-08-15', NULL, '');
INSERT INTO STF VALUES (502, 'Raj', 'Patel', '', 'M', '1975-09-30', 'rpatel@rusd.example.org', '1000502', '', '', '', '201', 'N', '88 Lime St', 'Riverside', 'CA', '92506', 'Teacher', 'BA', '2010-08-16', NULL, '');
INSERT INTO STF VALUES (503, 'Susan', 'Lee', 'M', 'F', '1988-02-05', 'slee@rusd.example.org', '1000503', '', '', '', '202', 'N', '5 Cedar Ct', 'Corona', 'CA', '92879', 'Special Education Teacher', 'MA', '2015-08-17', NULL, '');
INSERT INTO STF VALUES (504, 'Mark', 'Davis', '', 'M', '1970-06-06', 'mdavis@rusd.example.org', '1000504', '', '', '', '700', 'Y', '301 Olive Ave', 'Riverside', 'CA', '92501', 'Counselor', 'MS', '2000-08-21', NULL, '');

-- Master schedule: SM is the term (Y, F, S); section 4 starts in the spring.
CREATE TABLE MST (SE INT, SM VARCHAR, CN VARCHAR, TN INT, PD SMALLINT, RM VARCHAR);
INSERT INTO MST VALUES (1, 'Y', '1000', 101, 1, '101');
INSERT INTO MST VALUES (2, 'F', '2000', 102, 2, '204');
INSERT INTO MST VALUES (3, 'Y', '3000', 101, 3, '101');
INSERT INTO MST VALUES (4, 'S', '4000', 102, 4, '110');

-- Class enrollments (section, period, dates).
CREATE TABLE CAR (SN INT, SE INT, PD SMALLINT, CN VARCHAR, DS DATETIME, DE DATETIME);
INSERT INTO CAR VALUES (1, 1, 1, '1000', '2026-08-17', '2027-06-04');
INSERT INTO CAR VALUES (1, 2, 2, '2000', '2026-08-17', '2026-12-18');
INSERT INTO CAR VALUES (2, 1, 1, '1000', '2026-08-17', '2027-06-04');
INSERT INTO CAR VALUES (2, 3, 3, '3000', '2026-08-17', '2027-06-04');
INSERT INTO CAR VALUES (2, 4, 4, '4000', '2027-01-05', '2027-06-04');

-- Sections scheduled for the coming year, read before the first day of school.
CREATE TABLE SEC (SN INT, SE INT);
INSERT INTO SEC VALUES (1, 1);
INSERT INTO SEC VALUES (2, 3);

-- Contacts of 1001: primary (CD P) mother with no address of her own, and an emergency contact with only NM.
CREATE TABLE CON (SN INT, NM VARCHAR, FN VARCHAR, LN VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, TL VARCHAR, WP VARCHAR, CP VARCHAR,
  CT1 VARCHAR, CN1 VARCHAR, CT2 VARCHAR, CN2 VARCHAR, CT3 VARCHAR, CN3 VARCHAR, CT4 VARCHAR, CN4 VARCHAR, RL VARCHAR, EM VARCHAR, CL VARCHAR, CD VARCHAR);
INSERT INTO CON VALUES (1, '', 'Rosa', 'Garcia', '', '', '', '', '', '', '', '02', '951-555-0101', '01', '951-555-0102', '', '', '', '', '10', 'rosa.garcia@example.com', '01', 'P');
INSERT INTO CON VALUES (1, 'Lucia Ramos', '', '', '45 Pine Ave', 'Riverside', 'CA', '92501', '951-555-0103', '', '', '', '', '', '', '', '', '', '', '23', '', '01', 'E');

-- Course history. YR is two-digit; TE names a TDF column (0 = S0 ...). Site 987 has no LOC row, only CHI.
CREATE TABLE HIS (SN INT, CN VARCHAR, CO VARCHAR, YR SMALLINT, ST INT, TE VARCHAR, GR SMALLINT, MK VARCHAR, CR DECIMAL, CC DECIMAL, CI VARCHAR);
INSERT INTO HIS VALUES (1, '9000', 'PHYS ED 9', 25, 1, '0', 9, 'A', 10, 10, 'G');
INSERT INTO HIS VALUES (1, '2050', 'ALGEBRA 1', 24, 987, '0', 8, 'B', 10, 10, 'S');
INSERT INTO HIS VALUES (2, '1000', 'ENGLISH 10', 25, 1, '1', 10, 'B+', 5, 5, 'O');
INSERT INTO HIS VALUES (2, '1000', 'ENGLISH 10', 25, 1, '2', 10, 'A-', 5, 5, 'O');

CREATE TABLE CHI (SCH INT, NM VARCHAR);
INSERT INTO CHI VALUES (1, 'Riverside High School');
INSERT INTO CHI VALUES (987, 'Lincoln Middle School');

CREATE TABLE TDF (SC INT, CD VARCHAR, S0 VARCHAR, S1 VARCHAR, S2 VARCHAR, S3 VARCHAR, S4 VARCHAR, S5 VARCHAR, S6 VARCHAR, S7 VARCHAR, S8 VARCHAR);
INSERT INTO TDF VALUES (1, '', 'Year', 'Semester 1', 'Semester 2', 'Quarter 1', 'Quarter 2', 'Quarter 3', 'Quarter 4', 'Summer', 'Intersession');

-- Attendance codes; TY sets the flags (2 excused, 4 irregular, 5 tardy, 6 present, 8 tardy not counted).
CREATE TABLE ABS (CD VARCHAR, TI VARCHAR, TY SMALLINT);
INSERT INTO ABS VALUES ('A', 'Unexcused Absence', 4);
INSERT INTO ABS VALUES ('E', 'Excused Absence', 2);
INSERT INTO ABS VALUES ('T', 'Tardy', 5);
INSERT INTO ABS VALUES ('L', 'Late Over 30 Minutes', 8);
INSERT INTO ABS VALUES ('X', 'School Activity', 6);

-- School days by attendance month.
CREATE TABLE DAY (MO SMALLINT, DT DATETIME);
INSERT INTO DAY VALUES (1, '2026-08-17');
INSERT INTO DAY VALUES (1, '2026-08-20');
INSERT INTO DAY VALUES (1, '2026-09-11');
INSERT INTO DAY VALUES (2, '2026-09-14');
INSERT INTO DAY VALUES (2, '2026-10-09');
INSERT INTO DAY VALUES (3, '2026-10-12');
INSERT INTO DAY VALUES (3, '2026-11-06');

-- Period attendance A0-A9 (period number = CAR.PD); AL is the daily code, unused at this school.
-- The A6 mark on 2026-09-16 has no period-6 class and drops out.
CREATE TABLE ATT (SC INT, SN INT, DT DATETIME, CD VARCHAR, AL VARCHAR, A0 VARCHAR, A1 VARCHAR, A2 VARCHAR, A3 VARCHAR, A4 VARCHAR, A5 VARCHAR, A6 VARCHAR, A7 VARCHAR, A8 VARCHAR, A9 VARCHAR, DEL BIT);
INSERT INTO ATT VALUES (1, 1, '2026-08-20', '', '', '', 'A', 'A', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (1, 1, '2026-09-16', '', '', '', '', 'E', '', '', '', 'A', '', '', '', 0);
INSERT INTO ATT VALUES (1, 2, '2026-09-15', '', '', '', '', '', 'T', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (1, 2, '2026-10-07', 'A', '', '', 'A', '', 'A', '', '', '', '', '', '', 0);
