-- Stand-in for the tables that other modules of the larger program keep, with rows to try the
-- manufacturer screens with.
CREATE TABLE Contact (ContactKey INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE Vendor (VendorKey INTEGER PRIMARY KEY, Code TEXT NOT NULL, Name TEXT);
INSERT INTO Contact VALUES (2, 'C1 Carla Moss'), (3, 'C2 Ben Ortiz'), (4, 'C3 Ann Lee');
INSERT INTO Vendor VALUES (2, 'V1', 'First Supply'), (3, 'V2', 'Second Supply'), (4, 'V3', 'Third Supply');
