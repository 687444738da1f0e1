-- Sample data for the stand-in database (see README.md): Access district file, school code 0 (LOC, STU, ENR, TCH, FRE, FAR).

-- Sites reads only CD 0 here; Enrollments' LEFT JOIN LOC takes U for schools 1 and 2.
CREATE TABLE LOC (CD INT, NM VARCHAR, CC VARCHAR, DC VARCHAR, SC VARCHAR, AD VARCHAR, CY VARCHAR, ST VARCHAR, ZC VARCHAR, LO SMALLINT, HI SMALLINT, E SMALLINT, U SMALLINT, A SMALLINT);
INSERT INTO LOC VALUES (0, 'Riverside Unified School District', '33', '67215', '0000000', '3380 Fourteenth St', 'Riverside', 'CA', '92501', 0, 12, 0, 0, 0);
INSERT INTO LOC VALUES (1, 'Riverside High School', '33', '67215', '3331234', '4801 Central Ave', 'Riverside', 'CA', '92506', 9, 12, 0, 0, 0);
INSERT INTO LOC VALUES (2, 'Oak Grove Elementary School', '33', '67215', '6031234', '1200 Oak Grove Rd', 'Riverside', 'CA', '92504', 0, 5, 1, 0, 0);

-- District copy of the students, joined to ENR on ID.
CREATE TABLE STU (ID INT, SC INT, SN INT, CID VARCHAR, LN VARCHAR, FN VARCHAR, MN VARCHAR, BD DATETIME, GR SMALLINT, TG VARCHAR);
INSERT INTO STU VALUES (1001, 1, 1, '1234567890', 'Garcia', 'Maria', 'Elena', '2010-03-14', 10, '');
INSERT INTO STU VALUES (1002, 1, 2, '1234567891', 'Nguyen', 'Daniel', 'Minh', '2009-11-02', 11, '');
INSERT INTO STU VALUES (2001, 2, 1, '2234567890', 'Smith', 'Olivia', 'Rose', '2018-05-20', 2, '');
INSERT INTO STU VALUES (2002, 2, 2, '2234567891', 'Johnson', 'Ethan', '', '2020-09-09', 0, '');
INSERT INTO STU VALUES (2003, 2, 3, '2234567892', 'Brown', 'Liam', 'James', '2017-01-30', 3, '*');

-- Enrollments for 2026 (and one 2025 row the YR filter drops). TN is the classroom teacher;
-- 2002 changed classrooms on 2026-09-08, 2003 left on 2026-08-28.
CREATE TABLE ENR (ID INT, YR SMALLINT, SC INT, SN INT, ED DATETIME, LD DATETIME, GR SMALLINT, ER VARCHAR, AP1 VARCHAR, PR VARCHAR, TN INT);
INSERT INTO ENR VALUES (1001, 2026, 1, 1, '2026-08-17', NULL, 10, '', '', '', 101);
INSERT INTO ENR VALUES (1002, 2025, 1, 2, '2025-08-18', '2026-06-05', 10, '', '', '', 101);
INSERT INTO ENR VALUES (1002, 2026, 1, 2, '2026-08-17', NULL, 11, '', 'A', '', 102);
INSERT INTO ENR VALUES (2001, 2026, 2, 1, '2026-08-17', NULL, 2, '', '', '1', 201);
INSERT INTO ENR VALUES (2002, 2026, 2, 2, '2026-08-17', '2026-09-04', 0, '110', '', '', 201);
INSERT INTO ENR VALUES (2002, 2026, 2, 2, '2026-09-08', NULL, 0, '', '', '', 202);
INSERT INTO ENR VALUES (2003, 2026, 2, 3, '2026-08-17', '2026-08-28', 3, '160', '', '', 202);

-- Teachers of every school, for the elementary roster (ENR.SC + ENR.TN -> TCH).
CREATE TABLE TCH (SC INT, TN INT, TE VARCHAR, TF VARCHAR, TLN VARCHAR, ID INT, ID2 INT, ID3 INT);
INSERT INTO TCH VALUES (1, 101, 'Anderson', 'Karen', 'Anderson', 501, NULL, NULL);
INSERT INTO TCH VALUES (1, 102, 'Patel', 'Raj', 'Patel', 502, 503, NULL);
INSERT INTO TCH VALUES (2, 201, 'Wilson', 'Emily', 'Wilson', 601, NULL, NULL);
INSERT INTO TCH VALUES (2, 202, 'Martinez', 'Carlos', 'Martinez', 602, 503, NULL);

-- Free/reduced meal eligibility by district ID: 1001 free.
CREATE TABLE FRE (ID INT, SCL INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME);
INSERT INTO FRE VALUES (1001, 1, 'F', '2026-07-01', '2027-06-30', '2026-08-17', NULL);

-- Free/reduced + medicaid by school and SN: 1002 (school 1, SN 2) reduced.
CREATE TABLE FAR (ID INT, SC INT, SN INT, CD VARCHAR, ESD DATETIME, EED DATETIME, PSD DATETIME, PED DATETIME);
INSERT INTO FAR VALUES (1002, 1, 2, 'R', '2026-07-15', '2027-06-30', '2026-08-20', NULL);
