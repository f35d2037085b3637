-- Sample update: `sqlite3 update.mdb < update.sql` makes the update.mdb that the OLE DB stand-in
-- opens here.
CREATE TABLE Version (ietp TEXT, issue_date TEXT, issue_update_date TEXT, issue_update_description TEXT, issue TEXT, spec TEXT, copyright TEXT, notes_to_readers TEXT, warning_cautions TEXT, about_aw TEXT, about_armaereo TEXT, about_amerigo TEXT, about_ptc TEXT, ietp_language TEXT);
INSERT INTO Version VALUES ('AER(EXP).HH-101A-SE-01', '2011-06-30', '2012-03-05', 'Second issue', '002', 'S1000D 2.3', 'Copyright', 'Notes', 'Warnings', 'About AW', 'About Armaereo', 'About Amerigo', 'About PTC', 'it');

CREATE TABLE IETP ([index] INTEGER, informationset TEXT, chapter TEXT, sections TEXT, dmtitle TEXT, file TEXT, keyword TEXT, configuration TEXT, temporary_revision TEXT, wcsd TEXT, dmcode TEXT, techname TEXT, issue TEXT, data TEXT, rfu TEXT, qa TEXT, effectivity TEXT, figure TEXT, model TEXT, content TEXT, supplement YESNO, installation TEXT, kits TEXT, pn TEXT);
INSERT INTO IETP ([index], informationset, chapter, dmtitle, file, issue, data, rfu, qa, supplement, installation, kits, pn) VALUES
	(1, 'AER(EXP).1H-HH-101A-2-00 DESCRIPTION', '00', 'Introduction', 'DMC-A.xml', '002', '2012-03-05', 'RFU-1, widened', 'tabtop', 0, 'INST-1', NULL, NULL),
	(2, 'AER(EXP).1H-HH-101A-2-00 DESCRIPTION', '21', 'Air conditioning', 'DMC-E.xml', '002', '2012-03-05', NULL, 'unverified', 1, 'INST-2', 'KIT-1', 'PN-100'),
	(3, 'AER(EXP).1H-HH-101A-51 CROSS SERVICING GUIDE', '12', 'Refuelling', 'DMC-F.xml', '002', '05/03/2012', NULL, 'tabtop', 0, 'INST-1', NULL, NULL),
	(4, 'AER(EXP).1H-HH-101A-51 CROSS SERVICING GUIDE', '12', 'Defuelling', 'DMC-G.xml', '002', NULL, NULL, 'tabtop', 0, 'INST-1', NULL, NULL);

CREATE TABLE Figure (dm TEXT, idfigure TEXT, cgm TEXT, cgmtitle TEXT, revision TEXT, legend TEXT, cgmitem TEXT, id INTEGER);
INSERT INTO Figure VALUES
	('DMC-A.xml', 'F01', 'ICN-A-02.cgm', 'Layout', '002', 'Legend', 'Item', 10),
	('DMC-E.xml', 'F01', 'ICN-E-01.cgm', 'Air conditioning unit', '001', 'Legend', 'Item', 11);

CREATE TABLE Messages (Node TEXT, Message TEXT, Message_a4m TEXT);
INSERT INTO Messages VALUES ('N2', 'Update message', 'Update message, A4M');

CREATE TABLE Installations (installation TEXT, description TEXT);
INSERT INTO Installations VALUES ('INST-1', 'Basic installation'), ('INST-2', 'Rescue hoist installation');

CREATE TABLE Kits (kit TEXT, description TEXT, pn TEXT, installation TEXT, isnew BIT);
INSERT INTO Kits VALUES ('KIT-1', 'Rescue hoist kit', 'PN-100', 'INST-2', 1);
