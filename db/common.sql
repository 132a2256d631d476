-- Common's dialogs and pick lists: the tables and etuser procedures they call (DBSet's rights check, the pick lists,
-- the orders, the cars' samples (their status and history readers are samples.sql's), distance corrections, the
-- private-drive repair, the saved filter groups).

-- Some of Common's calls name a procedure without its schema ("execute Sped_RightsGet …"): the login's default
-- schema is etuser, as on SQL Server.
DO $$BEGIN EXECUTE format('ALTER DATABASE %I SET search_path = etuser, public', current_database()); END$$;

-- Users: the list's columns
ALTER TABLE etuser.users ADD COLUMN IF NOT EXISTS firstname text NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS lastname text NOT NULL DEFAULT '', ADD COLUMN IF NOT EXISTS abbrev text NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS phone text NOT NULL DEFAULT '', ADD COLUMN IF NOT EXISTS email text NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS flag int NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS poznamka text NOT NULL DEFAULT '';
-- id_user -1: every user
CREATE OR REPLACE FUNCTION etuser.user_getdata(id_user int DEFAULT -1)
RETURNS TABLE (id int, prava int, cid text, nazev text, firstname text, lastname text, abbrev text, phone text, email text,
  flag int, poznamka text, heslo text) LANGUAGE sql STABLE AS $$
  SELECT u.id, u.prava, u.cid, u.nazev, u.firstname, u.lastname, u.abbrev, u.phone, u.email, u.flag, u.poznamka, u.heslo
  FROM etuser.users u WHERE user_getdata.id_user = -1 OR u.id = user_getdata.id_user ORDER BY u.id $$;

-- User rights: group membership (group 0 = full rights) and rights given to a user or a group; a user's rights
-- (id_group -1) are theirs and their groups'
CREATE TABLE IF NOT EXISTS etuser.sped_rights_group_user (id_user int NOT NULL, id_group int NOT NULL, PRIMARY KEY (id_user, id_group));
CREATE TABLE IF NOT EXISTS etuser.sped_rights (id_user int NOT NULL DEFAULT -1, id_group int NOT NULL DEFAULT -1, id_right int NOT NULL);
CREATE OR REPLACE FUNCTION etuser.sped_rightsgetgroupsusers(id_user int) RETURNS TABLE (id_group int) LANGUAGE sql STABLE AS $$
  SELECT g.id_group FROM etuser.sped_rights_group_user g WHERE g.id_user = sped_rightsgetgroupsusers.id_user $$;
CREATE OR REPLACE FUNCTION etuser.sped_rightsget(id_user int, id_group int) RETURNS TABLE (id_right int) LANGUAGE sql STABLE AS $$
  SELECT DISTINCT r.id_right FROM etuser.sped_rights r
  WHERE sped_rightsget.id_user <> -1 AND r.id_user = sped_rightsget.id_user
    OR sped_rightsget.id_group <> -1 AND r.id_group = sped_rightsget.id_group
    OR sped_rightsget.id_group = -1 AND r.id_group IN
      (SELECT g.id_group FROM etuser.sped_rights_group_user g WHERE g.id_user = sped_rightsget.id_user) $$;

-- Countries
CREATE TABLE IF NOT EXISTS etuser.country (id serial PRIMARY KEY, cid text NOT NULL, name text NOT NULL,
  codenum smallint NOT NULL DEFAULT 0, time_zone float8 NOT NULL DEFAULT 0, summer_time etuser.tinyint NOT NULL DEFAULT 1);
CREATE OR REPLACE FUNCTION etuser.getcountries(language int)
RETURNS TABLE (id int, cid text, name text, codenum smallint, time_zone float8, summer_time etuser.tinyint) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.cid, c.name, c.codenum, c.time_zone, c.summer_time FROM etuser.country c ORDER BY c.cid $$;

-- Saved filter groups (type 11: cars, 2x: orders by country) and their items
CREATE TABLE IF NOT EXISTS etuser.sped_filter_group (id serial PRIMARY KEY, type int NOT NULL, name text NOT NULL);
CREATE TABLE IF NOT EXISTS etuser.sped_filter_item (id_group int NOT NULL, id_item int NOT NULL, PRIMARY KEY (id_group, id_item));
CREATE OR REPLACE FUNCTION etuser.sped_getfiltergroups(type int) RETURNS TABLE (id int, name text) LANGUAGE sql STABLE AS $$
  SELECT g.id, g.name FROM etuser.sped_filter_group g WHERE g.type = sped_getfiltergroups.type ORDER BY g.name $$;
CREATE OR REPLACE FUNCTION etuser.sped_getfilteritems(id_group int) RETURNS TABLE (id_item int) LANGUAGE sql STABLE AS $$
  SELECT i.id_item FROM etuser.sped_filter_item i WHERE i.id_group = sped_getfilteritems.id_group $$;
-- A new group (id < 0) gets an id; the group's id is returned
CREATE OR REPLACE FUNCTION etuser.sped_filtersavegroup(id int, type int, name text) RETURNS int LANGUAGE plpgsql AS $$
BEGIN
  IF id < 0 THEN
    INSERT INTO etuser.sped_filter_group (type, name) VALUES (type, name) RETURNING sped_filter_group.id INTO id;
  ELSE
    UPDATE etuser.sped_filter_group g SET name = sped_filtersavegroup.name WHERE g.id = sped_filtersavegroup.id;
  END IF;
  RETURN id;
END $$;
CREATE OR REPLACE FUNCTION etuser.sped_filtersaveitem(id_group int, id_item int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.sped_filter_item VALUES (id_group, id_item) ON CONFLICT DO NOTHING $$;
-- items_keep: "5, 9"
CREATE OR REPLACE FUNCTION etuser.sped_filterdeleteitems(items_keep text, id_group int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.sped_filter_item i WHERE i.id_group = sped_filterdeleteitems.id_group
    AND i.id_item <> ALL (string_to_array(replace(items_keep, ' ', ''), ',')::int[]) $$;
CREATE OR REPLACE FUNCTION etuser.sped_filterdelete(id_group int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.sped_filter_item i WHERE i.id_group = sped_filterdelete.id_group;
  DELETE FROM etuser.sped_filter_group g WHERE g.id = sped_filterdelete.id_group $$;

-- Car centres, trailers, customers (id -1: all)
CREATE TABLE IF NOT EXISTS etuser.car_centre (id serial PRIMARY KEY, name text NOT NULL, note text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.carcentre_get(id int) RETURNS TABLE (id int, name text, note text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c.note FROM etuser.car_centre c WHERE carcentre_get.id = -1 OR c.id = carcentre_get.id $$;

CREATE TABLE IF NOT EXISTS etuser.trailer (id serial PRIMARY KEY, nazev text NOT NULL, spz text NOT NULL DEFAULT '',
  type text NOT NULL DEFAULT '', cid text NOT NULL DEFAULT '', note text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.trailer_getinfo(id_user int DEFAULT -1, id int DEFAULT -1)
RETURNS TABLE (id int, nazev text, spz text, type text, sk_nazev text, id_blok int, id_pozn int, cid text, note text, id_type int)
LANGUAGE sql STABLE AS $$
  SELECT t.id, t.nazev, t.spz, t.type, '', -1, -1, t.cid, t.note, -1 FROM etuser.trailer t
  WHERE trailer_getinfo.id = -1 OR t.id = trailer_getinfo.id ORDER BY t.id $$;

CREATE TABLE IF NOT EXISTS etuser.sped_customer (id serial PRIMARY KEY, name text NOT NULL, ic text NOT NULL DEFAULT '',
  dic text NOT NULL DEFAULT '', id_external text NOT NULL DEFAULT '');
-- No restriction (r_id -1) and no location (id_location -1): their own columns are not read then
CREATE OR REPLACE FUNCTION etuser.sped_customergetdata(id int)
RETURNS TABLE (id int, name text, ic text, dic text, id_external text, relation text, flag int, r_id int, debt float8,
  credit float8, id_credit_currency int, restriction_note text, id_location int) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c.ic, c.dic, c.id_external, '', 0, -1, 0, 0, -1, '', -1 FROM etuser.sped_customer c
  WHERE sped_customergetdata.id = -1 OR c.id = sped_customergetdata.id ORDER BY c.id $$;

-- Orders (itineraries): a name, a customer and where and when they load and unload; the car and driver on it, its
-- route (sped.sql) and line of outgoing orders; the number, version and term a unit's terminal knows it by (units.sql);
-- who made it (a user), its status (OrderInfo.STATUS bits) and who changed that last and when (UTC)
CREATE TABLE IF NOT EXISTS etuser.sped_order (id serial PRIMARY KEY, name text NOT NULL, note text NOT NULL DEFAULT '',
  customer text NOT NULL DEFAULT '', city_from text NOT NULL DEFAULT '', date_from timestamp NOT NULL DEFAULT now(),
  city_to text NOT NULL DEFAULT '', date_to timestamp NOT NULL DEFAULT now(), stamp timestamp NOT NULL DEFAULT now());
ALTER TABLE etuser.sped_order ADD COLUMN IF NOT EXISTS id_car int NOT NULL DEFAULT -1,
  ADD COLUMN IF NOT EXISTS id_route int NOT NULL DEFAULT -1, ADD COLUMN IF NOT EXISTS id_driver int NOT NULL DEFAULT -1,
  ADD COLUMN IF NOT EXISTS id_order_out_line int NOT NULL DEFAULT -1, ADD COLUMN IF NOT EXISTS id_user int NOT NULL DEFAULT -1,
  ADD COLUMN IF NOT EXISTS order_short int NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS order_version int NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS order_term int NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS status int NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS id_user_last_change int NOT NULL DEFAULT -1, ADD COLUMN IF NOT EXISTS last_changed timestamp;
-- sk_nazev: the car's group (plan.sql's car_group); what no table holds comes as "none" (-1, '', 0). last_changed:
-- the stamp until the order is changed.
SET check_function_bodies = off; -- the routes are db/sped.sql's, the car groups db/plan.sql's
-- An order as sped_orderget and sped_ordergetbycar (sped_orders.sql) give it
DROP TYPE IF EXISTS etuser.sped_order_row CASCADE;
CREATE TYPE etuser.sped_order_row AS (
  id int, id_route int, route text, id_car int, id_car_et int, name_car text, spz_car text, sk_nazev text, name text,
  note text, id_customer int, id_customers text, id_actions text, id_centres text, id_transportsystems text, id_cargroups text,
  id_adrs text, weight float8, names_external text, customer text, price_amount float8, price_currency_id int,
  price_currency_code text, price_currency_abbrev text, price_type int, price_note text, flag int, order_term int,
  order_short int, order_version int, status int, prinevo_order text, trailer text, id_centre int, id_driver int,
  id_driver2 int, id_country_from int, id_location_from int, city_from text, location_from text, postcode_from text,
  country_code_from text, date_from timestamp, id_country_to int, id_location_to int, city_to text, location_to text,
  postcode_to text, country_code_to text, date_to timestamp, id_order_out_line int, id_haulier int, id_haulier_car int,
  id_haulier_car_wrap int, spedition_spz text, id_spedition_type int, id_car_type int, id_trailer int, sending int,
  id_user int, name_user text, cid_user text, stamp timestamp, id_user_last_change int, name_last_user text,
  last_changed timestamp, postpone_sending timestamp, date_sending timestamp, "DVL_note" text, distance_planned float8,
  distance_planned_loaded float8, distance_planned_unloaded float8);
CREATE OR REPLACE FUNCTION etuser.sped_orderget(id int, id_filter int DEFAULT -1, "all" int DEFAULT 0, id_user int DEFAULT -1)
RETURNS SETOF etuser.sped_order_row LANGUAGE sql STABLE AS $$
  SELECT o.id, o.id_route, coalesce(r.name, ''), o.id_car, o.id_car, coalesce(c.nazev, ''), coalesce(c.spz, ''),
    coalesce(g.name, ''), o.name, o.note, -1, '', '', '', '', '', '', 0, '', o.customer, 0, -1, '', '', 0, '', 0, o.order_term,
    o.order_short, o.order_version, o.status, '', '', -1, o.id_driver, -1, -1, -1, o.city_from, o.city_from, '', '',
    o.date_from, -1, -1, o.city_to, o.city_to, '', '', o.date_to, o.id_order_out_line, -1, -1, -1, '', -1, -1, -1, 0,
    o.id_user, coalesce(u.nazev, ''), coalesce(u.cid, ''), o.stamp, o.id_user_last_change, coalesce(lu.nazev, ''),
    coalesce(o.last_changed, o.stamp), NULL::timestamp, NULL::timestamp, '', 0, 0, 0
  FROM etuser.sped_order o LEFT JOIN etuser.car c ON c.id = o.id_car LEFT JOIN etuser.sped_route r ON r.id = o.id_route
  LEFT JOIN etuser.users u ON u.id = o.id_user LEFT JOIN etuser.users lu ON lu.id = o.id_user_last_change
  LEFT JOIN LATERAL etuser.car_group(o.id_car) g ON true
  WHERE sped_orderget.id = -1 OR o.id = sped_orderget.id ORDER BY o.id $$;
RESET check_function_bodies;

-- Colours of the car states: the first row whose status bits a car has set wins
CREATE TABLE IF NOT EXISTS etuser.colors_status (id int PRIMARY KEY, status int NOT NULL, fore_color int NOT NULL,
  back_color int NOT NULL, cid text NOT NULL, id_msg int NOT NULL);
INSERT INTO etuser.colors_status VALUES (1, 0, 0, 16777215, 'OK', 10314) ON CONFLICT DO NOTHING;
CREATE OR REPLACE FUNCTION etuser.colorsstatus_getitems(id_lang int)
RETURNS TABLE (id int, status int, "ForeColor" int, "BackColor" int, cid text, id_msg int) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.status, c.fore_color, c.back_color, c.cid, c.id_msg FROM etuser.colors_status c ORDER BY c.status DESC, c.id $$;

-- A car's input signals (cid BI_01…, AI_01…; cid2 the signal, e.g. PRIVATE DRIVE)
CREATE TABLE IF NOT EXISTS etuser.car_signal (id_car int NOT NULL, cid text NOT NULL, cid2 text NOT NULL, nazev text NOT NULL,
  PRIMARY KEY (id_car, cid));
CREATE OR REPLACE FUNCTION etuser.car_getsignals(id_car int, id_lang int DEFAULT 0)
RETURNS TABLE (cid text, cid2 text, nazev text) LANGUAGE sql STABLE AS $$
  SELECT s.cid, s.cid2, s.nazev FROM etuser.car_signal s WHERE s.id_car = car_getsignals.id_car ORDER BY s.cid $$;

-- The cars' samples (times in UTC, distances in metres); distance_corr and corr_type mark a distance correction.
-- The decoders write them (etuser.cardata_add, chnl_gps*_add in protocols.sql): what the unit measured, and the driver,
-- codriver and trailer (-1: none). speed_can and the like keep the unit's "not measured" values (0xFF, 0xFFFF, …).
-- car_phone: the phone in the car (UC_CarMobileList lists the cars that have one). The car_sample view of one sample
-- with its car and people is samples.sql's (it joins the car's group and unit, which later files hold).
ALTER TABLE etuser.car ADD COLUMN IF NOT EXISTS car_phone text NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS etuser.car_data (id serial PRIMARY KEY);
ALTER TABLE etuser.car_data ADD COLUMN IF NOT EXISTS id_car int NOT NULL, ADD COLUMN IF NOT EXISTS sample_time timestamp NOT NULL,
  ADD COLUMN IF NOT EXISTS speed etuser.tinyint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS bin_in int NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS distance bigint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS consumption float8 NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS wgs_x float8 NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS wgs_y float8 NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS loc_country_code text NOT NULL DEFAULT '', ADD COLUMN IF NOT EXISTS locality text NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS status int NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS distance_corr bigint,
  ADD COLUMN IF NOT EXISTS corr_type etuser.tinyint;
ALTER TABLE etuser.car_data ADD COLUMN IF NOT EXISTS id_driver int NOT NULL DEFAULT -1,
  ADD COLUMN IF NOT EXISTS id_codriver int NOT NULL DEFAULT -1, ADD COLUMN IF NOT EXISTS id_trailer int NOT NULL DEFAULT -1,
  ADD COLUMN IF NOT EXISTS sample_send timestamp, ADD COLUMN IF NOT EXISTS sample_saved timestamp,
  ADD COLUMN IF NOT EXISTS gps_valid etuser.tinyint NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS gps_time timestamp,
  ADD COLUMN IF NOT EXISTS bin_out int NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS ana_in_1 float8 NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS ana_in_2 float8 NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS ana_in_3 float8 NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS ana_in_4 float8 NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS power_main float8 NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS power_bak float8 NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS elevation float8 NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS azimuth float8 NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS revolutions int NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS weight int NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS temperature real NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS speed_can etuser.tinyint NOT NULL DEFAULT 255, ADD COLUMN IF NOT EXISTS engine_status int NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS engine_load etuser.tinyint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS transmission etuser.tinyint NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS critical_braking etuser.tinyint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS accelerator bigint NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS pto_time bigint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS braking_count etuser.tinyint NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS engine_temperature smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS adblue real NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS speed_change_counter etuser.tinyint NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS accelerator_counter etuser.tinyint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS motootacky bigint NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS cooling_temperature smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS fuel_temperature smallint NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS oil_temperature smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS outside_temperature smallint NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS outside_pressure etuser.tinyint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS battery_can real NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS brake_pads bigint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS engine_brake_counter etuser.tinyint NOT NULL DEFAULT 0;
CREATE INDEX IF NOT EXISTS car_data_car_time ON etuser.car_data (id_car, sample_time);

CREATE OR REPLACE FUNCTION etuser.oadate(t timestamp) RETURNS float8 LANGUAGE sql IMMUTABLE AS $$
  SELECT extract(epoch FROM t)::float8 / 86400 + 25569 $$;

CREATE OR REPLACE FUNCTION etuser.getlastcarhistorysample(id_car int) RETURNS timestamp LANGUAGE sql STABLE AS $$
  SELECT coalesce(max(d.sample_time), '1900-01-01') FROM etuser.car_data d WHERE d.id_car = getlastcarhistorysample.id_car $$;
CREATE OR REPLACE FUNCTION etuser.getlastrecalcsample(id_car int) RETURNS float8 LANGUAGE sql STABLE AS $$
  SELECT coalesce(etuser.oadate(max(d.sample_time)), 0) FROM etuser.car_data d WHERE d.id_car = getlastrecalcsample.id_car $$;

-- Sets (or = 1) or keeps only (or = 0) the bits of bin_in in the car's samples of the span
CREATE OR REPLACE FUNCTION etuser.cardata_updatebinin(bin_in int, id_car int, date_from timestamp, date_to timestamp, "or" int)
RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.car_data d SET bin_in = CASE WHEN "or" = 1 THEN d.bin_in | cardata_updatebinin.bin_in ELSE d.bin_in & cardata_updatebinin.bin_in END
  WHERE d.id_car = cardata_updatebinin.id_car AND d.sample_time BETWEEN date_from AND date_to $$;

-- Distance corrections, newest first: record, time, correction, corrected distance, type (1 standard, 2 backward)
CREATE OR REPLACE FUNCTION etuser.cardata_getcorrections(id_car int)
RETURNS TABLE (id int, sample_time timestamp, correction bigint, distance bigint, type etuser.tinyint) LANGUAGE sql STABLE AS $$
  SELECT d.id, d.sample_time, d.distance_corr, d.distance + d.distance_corr, d.corr_type FROM etuser.car_data d
  WHERE d.id_car = cardata_getcorrections.id_car AND d.corr_type IS NOT NULL ORDER BY d.sample_time DESC $$;
-- idistancecorr: the record's corrected distance, or -1 to drop its correction
CREATE OR REPLACE FUNCTION etuser.cardata_setdistancecorrection(irecord int, idistancecorr bigint, irecalc etuser.tinyint)
RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.car_data d SET distance_corr = CASE WHEN idistancecorr = -1 THEN NULL ELSE idistancecorr - d.distance END,
    corr_type = CASE WHEN idistancecorr = -1 THEN NULL ELSE irecalc END
  WHERE d.id = irecord $$;
