-- Sample installed database before this upgrade: `sqlite3 data.mdb < data.sql` makes the data.mdb
-- that the OLE DB stand-in opens here.
CREATE TABLE Version (ietp TEXT, issue_date TEXT, issue_update_date TEXT, issue_update_description TEXT, issue TEXT, spec TEXT, copyright TEXT, notes_to_readers TEXT, warning_cautions TEXT, about_aw TEXT, about_armaereo TEXT, about_amerigo TEXT, about_ptc TEXT);
INSERT INTO Version VALUES ('AER(EXP).HH-101A-SE-01', '2011-06-30', '2011-06-30', 'First issue', '001', 'S1000D 2.3', 'Copyright', 'Notes', 'Warnings', 'About AW', 'About Armaereo', 'About Amerigo', 'About PTC');

CREATE TABLE IETP ([index] INTEGER, informationset TEXT, chapter TEXT, sections TEXT, dmtitle TEXT, file TEXT, keyword TEXT, configuration TEXT, temporary_revision TEXT, wcsd TEXT, dmcode TEXT, techname TEXT, issue TEXT, data TEXT, rfu TEXT, qa TEXT, effectivity TEXT, figure TEXT, model TEXT, content TEXT);
INSERT INTO IETP ([index], informationset, chapter, dmtitle, file, issue, data, rfu, qa) VALUES
	(1, 'AER(EXP).1H-HH-101A-2-00 DESCRIPTION', '00', 'Introduction', 'DMC-A.xml', '001', '2011-06-30', 'RFU-1', 'tabtop'),
	(2, 'AER(EXP).1H-HH-101A-2-00 DESCRIPTION', '21', 'Air conditioning, old', 'DMC-B.xml', '001', '2011-06-30', NULL, 'tabtop'),
	(3, 'AER(EXP).1H-HH-101A-4 MAINTENANCE', '05', 'Inspections', 'DMC-C.xml', '001', '2011-06-30', NULL, 'unverified'),
	(4, NULL, NULL, 'Front matter', 'DMC-D.xml', '001', '2011-06-30', NULL, 'tabtop');

CREATE TABLE Figure (dm TEXT, idfigure TEXT, cgm TEXT, cgmtitle TEXT, revision TEXT, legend TEXT, cgmitem TEXT, id INTEGER);
INSERT INTO Figure VALUES
	('DMC-A.xml', 'F01', 'ICN-A-01.cgm', 'Layout, old', '001', 'Legend', 'Item', 1),
	('DMC-C.xml', 'F01', 'ICN-C-01.cgm', 'Inspection points', '001', 'Legend', 'Item', 2);

CREATE TABLE Messages (Node TEXT, Message TEXT, Message_a4m TEXT);
INSERT INTO Messages VALUES ('N1', 'Installed message', 'Installed message, A4M');
