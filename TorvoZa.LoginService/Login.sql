-- Login database: the tables the login service reads, with sample rows.
-- Plain SQL that SQL Server and SQLite both accept: sqlite3 Login.db < TorvoZa.LoginService/Login.sql
CREATE TABLE RegionData (
    RegionId TINYINT NOT NULL PRIMARY KEY,
    BindPort INT NOT NULL,
    MaxConnection INT NOT NULL,
    AuthTimeOut INT NOT NULL,
    PingTimeOut INT NOT NULL
);
INSERT INTO RegionData (RegionId, BindPort, MaxConnection, AuthTimeOut, PingTimeOut) VALUES (2, 9011, 100, 30000, 60000);

CREATE TABLE WorldData (
    ID TINYINT NOT NULL PRIMARY KEY,
    WorldName VARCHAR(32) NOT NULL,
    IP VARCHAR(16) NOT NULL,
    Port INT NOT NULL,
    MaxPlayers INT NOT NULL,
    RegionId TINYINT NOT NULL,
    Allowed VARCHAR(16) NOT NULL,
    IsTestServer BIT NOT NULL
);
INSERT INTO WorldData (ID, WorldName, IP, Port, MaxPlayers, RegionId, Allowed, IsTestServer) VALUES (1, 'Torvo', '127.0.0.1', 9110, 100, 2, '127.0.0.1', 0);

CREATE TABLE Accounts (
    ID INT NOT NULL PRIMARY KEY,
    Name VARCHAR(18) NOT NULL,
    EMail VARCHAR(256) NOT NULL,
    RoleID TINYINT NOT NULL
);
INSERT INTO Accounts (ID, Name, EMail, RoleID) VALUES (1, 'admin', 'admin@torvoza.test', 9);
INSERT INTO Accounts (ID, Name, EMail, RoleID) VALUES (2, 'player', 'player@torvoza.test', 1);

CREATE TABLE Versions (
    ClientHash VARCHAR(64) NOT NULL,
    ClientDate DATETIME NOT NULL
);
INSERT INTO Versions (ClientHash, ClientDate) VALUES ('0C5E6A7F2B1D4E3A9F8C7B6A5D4E3F21', '2024-01-01 00:00:00');
