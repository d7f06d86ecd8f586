-- The tables and columns that the SQL in ODAHelper.cs and CourseHandler.cs names.
-- The pages read text columns with GetString, which fails on NULL: they default to ''.
-- users.password is what Login.htm asks for; a user with none (NULL) cannot log in to edit.
CREATE TABLE users (
	userpk INTEGER PRIMARY KEY,
	userid TEXT DEFAULT '',
	fullname TEXT DEFAULT '',
	fname TEXT DEFAULT '',
	lname TEXT DEFAULT '',
	prefix TEXT DEFAULT '',
	email TEXT DEFAULT '',
	extension TEXT DEFAULT '',
	location TEXT DEFAULT '',
	education TEXT DEFAULT '',
	imagelocation TEXT DEFAULT '',
	haspagelink INTEGER DEFAULT 0,
	OfficeHrs TEXT DEFAULT '',
	hascourse INTEGER DEFAULT 0,
	password TEXT
);
CREATE TABLE pagelinks (
	LinkPK INTEGER PRIMARY KEY,
	LinkID TEXT DEFAULT '',
	Description TEXT DEFAULT '',
	Link TEXT DEFAULT '',
	userpk INTEGER
);
CREATE TABLE courses (
	coursePK INTEGER PRIMARY KEY,
	courseID TEXT DEFAULT '',
	coursetitle TEXT DEFAULT '',
	location TEXT DEFAULT '',
	philosophy TEXT DEFAULT '',
	MeetingDateTime TEXT DEFAULT '',
	userid TEXT DEFAULT ''
);
CREATE TABLE courselinks (
	courselinkPK INTEGER PRIMARY KEY,
	courselinkID TEXT DEFAULT '',
	Description TEXT DEFAULT '',
	Link TEXT DEFAULT '',
	coursepk INTEGER
);
CREATE TABLE OfficeHours (
	userid TEXT DEFAULT '',
	coursepk INTEGER,
	Monday TEXT DEFAULT '',
	Tuesday TEXT DEFAULT '',
	Wednesday TEXT DEFAULT '',
	Thursday TEXT DEFAULT '',
	Friday TEXT DEFAULT '',
	Saturday TEXT DEFAULT '',
	Sunday TEXT DEFAULT ''
);
