-- The jobs tables of the activity monitor (SQLite).
CREATE TABLE IF NOT EXISTS Jobs (
    SeqId integer PRIMARY KEY AUTOINCREMENT,
    GUID varchar(80) NOT NULL,
    TO_DELETE int NOT NULL DEFAULT 0,
    -- as processing sets it: the language letter (SentTo) when failed (-1), Ok when done (1)
    STATUS char(8) GENERATED ALWAYS AS (CASE TO_DELETE WHEN -1 THEN upper(SentTo) WHEN 1 THEN 'Ok' ELSE '' END),
    Caption char(32) NOT NULL DEFAULT '',
    [TimeStamp] datetime,
    SentBy char(60) NOT NULL DEFAULT '',
    SentFrom char(10) NOT NULL DEFAULT '',
    SentTo char(3) NOT NULL DEFAULT '',
    IdRecipient char(10) NOT NULL DEFAULT '',
    UserOnly char(20) NOT NULL DEFAULT '',
    SpidOnly char(10) NOT NULL DEFAULT '',
    ComMeans smallint NOT NULL DEFAULT 1,
    Location varchar(200) NOT NULL DEFAULT '',
    Catalog varchar(128) NOT NULL DEFAULT '',
    XmlBundle blob
);
-- Each participant: its user code and invariom, how jobs reach it and its manifest.
CREATE TABLE IF NOT EXISTS Participants (
    UserCode char(10) NOT NULL,
    invariom char(3) NOT NULL,
    ComMeans smallint NOT NULL,
    Location varchar(200) NOT NULL DEFAULT '',
    Manifest text NOT NULL DEFAULT ''
);
-- The distribution list: UserId is the user code padded to its width followed by the invariom.
CREATE TABLE IF NOT EXISTS JobsParticipants (
    UserId char(13) NOT NULL,
    UserNomUtil varchar(60) NOT NULL DEFAULT '',
    UserNomSite varchar(60) NOT NULL DEFAULT '',
    JobsComMeans smallint NOT NULL,
    JobsLocation varchar(200) NOT NULL DEFAULT ''
);
