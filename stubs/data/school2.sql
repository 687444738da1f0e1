-- Sample data for the stand-in database (see README.md): Access file of school 2, Oak Grove Elementary School (LOC.E = 1, no master schedule).

CREATE TABLE LOC (CD INT, NM VARCHAR, CC VARCHAR, DC VARCHAR, SC VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, LO SMALLINT, HI SMALLINT, E SMALLINT, U SMALLINT, A SMALLINT);
INSERT INTO LOC VALUES (2, 'Oak Grove Elementary School', '33', '67215', '6031234', '1200 Oak Grove Rd', 'Riverside', 'CA', '92504', 0, 5, 1, 0, 0);

-- Students: 2001 (grade 2, IFEP) has a CON contact, 2002 (kindergarten, EO) parent fields only,
-- 2003 has left (TG '*').
CREATE TABLE STU (ID INT, SC INT, SN INT, CID VARCHAR, LN VARCHAR, FN VARCHAR, MN VARCHAR, LNA VARCHAR, FNA VARCHAR, MNA VARCHAR,
  BD DATETIME, SX VARCHAR, RC1 VARCHAR, RC2 VARCHAR, RC3 VARCHAR, ETH VARCHAR, EC VARCHAR, HL VARCHAR, CL VARCHAR, LF VARCHAR,
  ED DATETIME, DD DATETIME, PED VARCHAR, BCY VARCHAR, BST VARCHAR, BCU VARCHAR, DG DATETIME, HSG VARCHAR, VDT DATETIME, VBD VARCHAR,
  EGD DATETIME, SF VARCHAR, TG VARCHAR, GR SMALLINT, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, PG VARCHAR, TL VARCHAR,
  MW VARCHAR, FW VARCHAR, FK INT, CU INT, DEL BIT);
INSERT INTO STU VALUES
  (2001, 2, 1, '2234567890', 'Smith', 'Olivia', 'Rose', '', '', '',
   '2018-05-20', 'F', '700', '', '', 'Y', '', '01', '00', '2',
   '2023-08-16', '2023-08-16', '13', 'Riverside', 'CA', 'US', NULL, '', '2026-07-20', '1',
   NULL, '', '', 2, '77 Oak Grove Rd', 'Riverside', 'CA', '92504', 'James Smith', '',
   '', '', 7003, 201, 0),
  (2002, 2, 2, '2234567891', 'Johnson', 'Ethan', '', '', '', '',
   '2020-09-09', 'M', '600', '', '', 'N', '', '00', '00', '1',
   '2026-08-17', '2026-08-17', '15', 'Riverside', 'CA', 'US', NULL, '', '2026-07-27', '1',
   NULL, '', '', 0, '9 Birch Ln', 'Riverside', 'CA', '92504', 'Amy Johnson', '',
   '', '951-555-0302', 7004, 202, 0),
  (2003, 2, 3, '2234567892', 'Brown', 'Liam', 'James', '', '', '',
   '2017-01-30', 'M', '700', '', '', 'N', '', '00', '00', '1',
   '2024-08-14', '2024-08-14', '12', 'Fresno', 'CA', 'US', NULL, '', NULL, '1',
   NULL, '', '*', 3, '20 Ash St', 'Riverside', 'CA', '92504', 'Kate Brown', '951-555-0303',
   '', '', 7005, 202, 0);

-- Special education: 2002 (placement 200).
CREATE TABLE CSE (SN INT, DI VARCHAR, DI2 VARCHAR, SE VARCHAR, PL VARCHAR, ED DATETIME, XD DATETIME, RS VARCHAR);
INSERT INTO CSE VALUES (2, '240', '', '3401', '200', '2025-11-12', NULL, '1');

CREATE TABLE LAC (SN INT, SD DATETIME, RD1 DATETIME, L1 VARCHAR, L3 VARCHAR, L4 VARCHAR, USS DATETIME, STS DATETIME, PR VARCHAR, RD4 DATETIME, RD5 DATETIME, SR VARCHAR, USE DATETIME);
INSERT INTO LAC VALUES (1, NULL, NULL, '01', '01', '00', '2023-08-16', '2023-08-16', '', NULL, NULL, '', NULL);

CREATE TABLE SSD (SN INT, MID VARCHAR, SPN VARCHAR, HMT VARCHAR);
INSERT INTO SSD VALUES (2, '', '1', '');

-- Program 122 (Title I) with no dates: the export gives it the school start date.
CREATE TABLE PGM (SN INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME, ST VARCHAR, ER VARCHAR, SR VARCHAR, SQ INT);
INSERT INTO PGM VALUES (2, '122', NULL, NULL, NULL, NULL, '', '', '', 1);

-- Free/reduced + medicaid by SN: 2001 reduced.
CREATE TABLE FRM (SN INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME);
INSERT INTO FRM VALUES (1, 'R', '2026-07-01', '2027-06-30', '2026-08-17', NULL);

-- Gifted: 2001, identified 2025-08-15 (no PGM 127 row, so GTE is used).
CREATE TABLE GTE (SN INT, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME, IDT DATETIME);
INSERT INTO GTE VALUES (1, '2025-09-01', NULL, '2025-10-01', NULL, '2025-08-15');

-- Elementary: only the year term is exported (F is skipped for LOC.E = 1).
CREATE TABLE TRM (TM VARCHAR, D1 DATETIME, D2 DATETIME);
INSERT INTO TRM VALUES ('F', '2026-08-17', '2026-12-18');
INSERT INTO TRM VALUES ('Y', '2026-08-17', '2027-06-04');

-- 9000 matches school 1's course (one course, sites 1,2); 1000 has another title here (exported as 1000_2).
CREATE TABLE CRS (CN VARCHAR, CO VARCHAR, LO SMALLINT, HI SMALLINT, DC VARCHAR, TG VARCHAR, E1 VARCHAR, NA VARCHAR, CP VARCHAR, CR DECIMAL, MC DECIMAL, CL VARCHAR, NCC VARCHAR, CA1 VARCHAR);
INSERT INTO CRS VALUES ('E100', 'Elementary Self-Contained', 0, 5, 'ELM', '', '', '', '', 0, 0, '', '', '1000');
INSERT INTO CRS VALUES ('1000', 'Reading Intervention', 1, 3, 'ELM', '', '', '', '', 0, 0, '', '', '');
INSERT INTO CRS VALUES ('9000', 'Physical Education', 0, 5, 'PE', '', '', '', '', 0, 0, '', '', '');

CREATE TABLE COD (TC VARCHAR, FC VARCHAR, CD VARCHAR, DE VARCHAR);
INSERT INTO COD VALUES ('CRS', 'DC', 'ELM', 'Elementary');
INSERT INTO COD VALUES ('CRS', 'DC', 'PE', 'Physical Education');
INSERT INTO COD VALUES ('CON', 'RL', '10', 'Mother');
INSERT INTO COD VALUES ('CON', 'RL', '11', 'Father');
INSERT INTO COD VALUES ('CON', 'RL', '23', 'Emergency Contact');
INSERT INTO COD VALUES ('CON', 'CT1', '01', 'Guardian Phone');
INSERT INTO COD VALUES ('CON', 'CT1', '02', 'Cell Phone');
INSERT INTO COD VALUES ('CON', 'CT1', '03', 'Work Phone');

-- Staff 503 also works at school 1 (one user in users.txt).
CREATE TABLE TCH (TN INT, TE VARCHAR, TF VARCHAR, TLN VARCHAR, ID INT, ID2 INT, ID3 INT);
INSERT INTO TCH VALUES (201, 'Wilson', 'Emily', 'Wilson', 601, NULL, NULL);
INSERT INTO TCH VALUES (202, 'Martinez', 'Carlos', 'Martinez', 602, 503, NULL);

CREATE TABLE STF (ID INT, FN VARCHAR, LN VARCHAR, MN VARCHAR, SX VARCHAR, BD DATETIME, EM VARCHAR, SID VARCHAR, LNP VARCHAR, FNP VARCHAR, MNP VARCHAR,
  RC1 VARCHAR, ETH VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, TI VARCHAR, EL VARCHAR, HD DATETIME, LD DATETIME, TG VARCHAR);
INSERT INTO STF VALUES (601, 'Emily', 'Wilson', 'A', 'F', '1990-12-01', 'ewilson@rusd.example.org', '1000601', '', '', '', '700', 'N', '14 Oak St', 'Riverside', 'CA', '92504', 'Teacher', 'BA', '2018-08-13', NULL, '');
INSERT INTO STF VALUES (602, 'Carlos', 'Martinez', '', 'M', '1983-07-22', 'cmartinez@rusd.example.org', '1000602', '', '', '', '700', 'Y', '230 Vine St', 'Riverside', 'CA', '92507', 'Teacher', 'MA', '2012-08-20', NULL, '');
INSERT INTO STF VALUES (503, 'Susan', 'Lee', 'M', 'F', '1988-02-05', 'slee@rusd.example.org', '1000503', '', '', '', '202', 'N', '5 Cedar Ct', 'Corona', 'CA', '92879', 'Special Education Teacher', 'MA', '2015-08-17', NULL, '');

-- No master schedule at this school (the schedule extract still reads the table).
CREATE TABLE MST (SE INT, SM VARCHAR, CN VARCHAR, TN INT, PD SMALLINT, RM VARCHAR);

-- 2001's father: primary contact with his own address; work phone before cell phone.
CREATE TABLE CON (SN INT, NM VARCHAR, FN VARCHAR, LN VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, TL VARCHAR, WP VARCHAR, CP VARCHAR,
  CT1 VARCHAR, CN1 VARCHAR, CT2 VARCHAR, CN2 VARCHAR, CT3 VARCHAR, CN3 VARCHAR, CT4 VARCHAR, CN4 VARCHAR, RL VARCHAR, EM VARCHAR, CL VARCHAR, CD VARCHAR);
INSERT INTO CON VALUES (1, '', 'James', 'Smith', '77 Oak Grove Rd', 'Riverside', 'CA', '92504', '', '951-555-0301', '951-555-0304', '', '', '', '', '', '', '', '', '11', 'jsmith@example.com', '00', 'P');

CREATE TABLE HIS (SN INT, CN VARCHAR, CO VARCHAR, YR SMALLINT, ST INT, TE VARCHAR, GR SMALLINT, MK VARCHAR, CR DECIMAL, CC DECIMAL, CI VARCHAR);
INSERT INTO HIS VALUES (1, 'E100', 'GRADE 1', 25, 2, '0', 1, 'P', 0, 0, 'S');

CREATE TABLE CHI (SCH INT, NM VARCHAR);
INSERT INTO CHI VALUES (2, 'Oak Grove Elementary School');

CREATE TABLE TDF (SC INT, CD VARCHAR, S0 VARCHAR, S1 VARCHAR, S2 VARCHAR, S3 VARCHAR, S4 VARCHAR, S5 VARCHAR, S6 VARCHAR, S7 VARCHAR, S8 VARCHAR);
INSERT INTO TDF VALUES (2, '', 'Year', 'Trimester 1', 'Trimester 2', 'Trimester 3', '', '', '', 'Summer', '');

CREATE TABLE ABS (CD VARCHAR, TI VARCHAR, TY SMALLINT);
INSERT INTO ABS VALUES ('A', 'Unexcused Absence', 4);
INSERT INTO ABS VALUES ('E', 'Excused Absence', 2);
INSERT INTO ABS VALUES ('T', 'Tardy', 5);
INSERT INTO ABS VALUES ('I', 'Illness', 2);

CREATE TABLE DAY (MO SMALLINT, DT DATETIME);
INSERT INTO DAY VALUES (1, '2026-08-17');
INSERT INTO DAY VALUES (1, '2026-09-11');
INSERT INTO DAY VALUES (2, '2026-09-14');
INSERT INTO DAY VALUES (2, '2026-10-09');

-- Daily attendance in AL (elementary). The blank AL row and 2003's row (TG '*') drop out.
CREATE TABLE ATT (SC INT, SN INT, DT DATETIME, CD VARCHAR, AL VARCHAR, A0 VARCHAR, A1 VARCHAR, A2 VARCHAR, A3 VARCHAR, A4 VARCHAR, A5 VARCHAR, A6 VARCHAR, A7 VARCHAR, A8 VARCHAR, A9 VARCHAR, DEL BIT);
INSERT INTO ATT VALUES (2, 1, '2026-08-25', 'A', 'A', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 1, '2026-09-16', 'I', 'I', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 2, '2026-09-03', 'T', 'T', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 2, '2026-10-01', '', '', '', '', '', '', '', '', '', '', '', '', 0);
INSERT INTO ATT VALUES (2, 3, '2026-08-26', 'A', 'A', '', '', '', '', '', '', '', '', '', '', 0);
