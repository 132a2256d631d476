-- The freight-forwarding model of Common (SpedUtils*.cs): its code lists, groups, changes, routes, the cars' jobs,
-- cars and drivers as the forwarding lists show them, locations (plants) and the works of the orders.

-- Code lists (no code writes them; they are the company's own): a name, an external id, and a localized text
-- (id_msg) that stands in for the name when the language has it.
-- Work types (what a driver does at a stop); flag: bits of the lists that show the type (2, 8, …)
CREATE TABLE IF NOT EXISTS etuser.terminal_type (id serial PRIMARY KEY, flag etuser.tinyint NOT NULL DEFAULT 0,
  id_msg int NOT NULL DEFAULT 0, work_code text NOT NULL);
CREATE OR REPLACE FUNCTION etuser.terminal_typesget(flag int)
RETURNS TABLE (flag etuser.tinyint, id_msg int, work_code text) LANGUAGE sql STABLE AS $$
  SELECT t.flag, t.id_msg, t.work_code FROM etuser.terminal_type t WHERE t.flag & terminal_typesget.flag <> 0 ORDER BY t.id $$;

-- id -1: all
CREATE TABLE IF NOT EXISTS etuser.transport_system (id serial PRIMARY KEY, name text NOT NULL,
  id_external text NOT NULL DEFAULT '', id_msg int NOT NULL DEFAULT 0);
CREATE OR REPLACE FUNCTION etuser.transportsystem_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, id_external text, id_msg int) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.name, t.id_external, t.id_msg FROM etuser.transport_system t
  WHERE transportsystem_get.id = -1 OR t.id = transportsystem_get.id ORDER BY t.id $$;

-- Price types (id: CPriceType.TYPES), price categories, toll types
CREATE TABLE IF NOT EXISTS etuser.price_type (id int PRIMARY KEY, description text NOT NULL,
  id_external text NOT NULL DEFAULT '', id_msg int NOT NULL DEFAULT 0);
CREATE OR REPLACE FUNCTION etuser.pricetype_get()
RETURNS TABLE (id int, id_external text, description text, id_msg int) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.id_external, t.description, t.id_msg FROM etuser.price_type t ORDER BY t.id $$;
CREATE TABLE IF NOT EXISTS etuser.price_category (id serial PRIMARY KEY, description text NOT NULL,
  id_external text NOT NULL DEFAULT '', id_msg int NOT NULL DEFAULT 0);
CREATE OR REPLACE FUNCTION etuser.pricecategory_get()
RETURNS TABLE (id int, id_external text, description text, id_msg int) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.id_external, t.description, t.id_msg FROM etuser.price_category t ORDER BY t.id $$;
CREATE TABLE IF NOT EXISTS etuser.toll_type (id serial PRIMARY KEY, description text NOT NULL,
  id_external text NOT NULL DEFAULT '', id_msg int NOT NULL DEFAULT 0);
CREATE OR REPLACE FUNCTION etuser.tolltype_get()
RETURNS TABLE (id int, id_external text, description text, id_msg int) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.id_external, t.description, t.id_msg FROM etuser.toll_type t ORDER BY t.id $$;

-- Restrictions (of customers)
CREATE TABLE IF NOT EXISTS etuser.restriction (id serial PRIMARY KEY, name text NOT NULL,
  id_external text NOT NULL DEFAULT '', id_msg int NOT NULL DEFAULT 0);
CREATE OR REPLACE FUNCTION etuser.restriction_get()
RETURNS TABLE (id int, id_external text, name text, id_msg int) LANGUAGE sql STABLE AS $$
  SELECT r.id, r.id_external, r.name, r.id_msg FROM etuser.restriction r ORDER BY r.id $$;

-- Centres are the car centres (common.sql); id -1: all
ALTER TABLE etuser.car_centre ADD COLUMN IF NOT EXISTS id_external text NOT NULL DEFAULT '';
CREATE OR REPLACE FUNCTION etuser.centre_get(id int DEFAULT -1)
RETURNS TABLE (id int, id_external text, name text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.id_external, c.name FROM etuser.car_centre c WHERE centre_get.id = -1 OR c.id = centre_get.id ORDER BY c.name $$;

-- Order types (type: a short code) and car types; id -1: all
CREATE TABLE IF NOT EXISTS etuser.sped_order_type (id serial PRIMARY KEY, type text NOT NULL, "desc" text NOT NULL);
CREATE OR REPLACE FUNCTION etuser.sped_ordertypeget(id int DEFAULT -1)
RETURNS TABLE (id int, type text, "desc" text) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.type, t."desc" FROM etuser.sped_order_type t WHERE sped_ordertypeget.id = -1 OR t.id = sped_ordertypeget.id
  ORDER BY t.type $$;
CREATE TABLE IF NOT EXISTS etuser.sped_car_type (id serial PRIMARY KEY, name text NOT NULL, id_external text NOT NULL DEFAULT '');
CREATE OR REPLACE FUNCTION etuser.sped_cartype_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT t.id, t.name, t.id_external FROM etuser.sped_car_type t WHERE sped_cartype_get.id = -1 OR t.id = sped_cartype_get.id
  ORDER BY t.name $$;

-- Groups (plan.sql's) of one type, and a group's items
CREATE OR REPLACE FUNCTION etuser.group_get(group_type int) RETURNS TABLE (id int, type int, name text) LANGUAGE sql STABLE AS $$
  SELECT g.id, g.type, g.name FROM etuser.groups g WHERE g.type = group_get.group_type ORDER BY g.name, g.id $$;
CREATE OR REPLACE FUNCTION etuser.group_itemget(id_group int) RETURNS TABLE (id_item int) LANGUAGE sql STABLE AS $$
  SELECT i.id_item FROM etuser.group_item i WHERE i.id_group = group_itemget.id_group ORDER BY i.id_item $$;

-- Changes other clients pick up (CHANGE_TYPE; dates in UTC); the car is the item for types 1, 6, 25 (car, car removed, ATR car)
CREATE TABLE IF NOT EXISTS etuser.sped_changes (id serial PRIMARY KEY, date timestamp NOT NULL, type int NOT NULL,
  id_item int NOT NULL, id_car int NOT NULL);
CREATE OR REPLACE FUNCTION etuser.sped_changesinsert(date timestamp, type int, id_item int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.sped_changes (date, type, id_item, id_car)
  VALUES (date, type, id_item, CASE WHEN type IN (1, 6, 25) THEN id_item ELSE -1 END) $$;
CREATE OR REPLACE FUNCTION etuser.sped_changesget(last_id int)
RETURNS TABLE (id int, date timestamp, type int, id_item int, id_car int) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.date, c.type, c.id_item, c.id_car FROM etuser.sped_changes c WHERE c.id > last_id ORDER BY c.id $$;

-- Rights given to a group (common.sql's sped_rights); items_keep: "40264, 40268"
CREATE OR REPLACE FUNCTION etuser.sped_rightssaveitem(id_group int, id_right int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.sped_rights (id_group, id_right) SELECT id_group, id_right WHERE NOT EXISTS (SELECT 1 FROM etuser.sped_rights r
    WHERE r.id_user = -1 AND r.id_group = sped_rightssaveitem.id_group AND r.id_right = sped_rightssaveitem.id_right) $$;
CREATE OR REPLACE FUNCTION etuser.sped_rightsdeleteitems(items_keep text, id_group int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.sped_rights r WHERE r.id_user = -1 AND r.id_group = sped_rightsdeleteitems.id_group
    AND r.id_right <> ALL (string_to_array(replace(items_keep, ' ', ''), ',')::int[]) $$;

-- Routes: the route's summary (small_info) and its points (big_info) as CRoute packs them; times in days.
-- id -1: all; big_info only with full = 1.
CREATE TABLE IF NOT EXISTS etuser.sped_route (id serial PRIMARY KEY, flag etuser.tinyint NOT NULL DEFAULT 0,
  flag2 int NOT NULL DEFAULT 0, mode etuser.tinyint NOT NULL DEFAULT 0, id_route_result int NOT NULL DEFAULT -1,
  name text NOT NULL, note text NOT NULL DEFAULT '', distance float8 NOT NULL DEFAULT 0, "time" float8 NOT NULL DEFAULT 0,
  time_full float8 NOT NULL DEFAULT 0, terrain_factor text NOT NULL DEFAULT '', small_info bytea NOT NULL, big_info bytea,
  id_user int NOT NULL DEFAULT -1, stamp timestamp NOT NULL DEFAULT now());
CREATE OR REPLACE FUNCTION etuser.route_get(id int, "full" int DEFAULT 0)
RETURNS TABLE (id int, flag etuser.tinyint, flag2 int, mode etuser.tinyint, id_route_result int, name text, note text,
  distance float8, "time" float8, time_full float8, terrain_factor text, small_info bytea, big_info bytea) LANGUAGE sql STABLE AS $$
  SELECT r.id, r.flag, r.flag2, r.mode, r.id_route_result, r.name, r.note, r.distance, r."time", r.time_full, r.terrain_factor,
    r.small_info, CASE WHEN route_get."full" = 1 THEN r.big_info END
  FROM etuser.sped_route r WHERE route_get.id = -1 OR r.id = route_get.id ORDER BY r.name, r.id $$;
-- A new route (id -1) gets an id; the route's id is returned
CREATE OR REPLACE FUNCTION etuser.route_save(id int, id_user int, flag etuser.tinyint, flag2 int, mode etuser.tinyint, name text,
  note text, distance float8, "time" float8, time_full float8, terrain_factor text, small_info bytea, big_info bytea)
RETURNS int LANGUAGE plpgsql AS $$
BEGIN
  IF id = -1 THEN
    INSERT INTO etuser.sped_route (flag, flag2, mode, name, note, distance, "time", time_full, terrain_factor, small_info, big_info, id_user)
    VALUES (flag, flag2, mode, name, note, distance, "time", time_full, terrain_factor, small_info, big_info, id_user)
    RETURNING sped_route.id INTO id;
  ELSE
    UPDATE etuser.sped_route r SET flag = route_save.flag, flag2 = route_save.flag2, mode = route_save.mode,
      name = route_save.name, note = route_save.note, distance = route_save.distance, "time" = route_save."time",
      time_full = route_save.time_full, terrain_factor = route_save.terrain_factor, small_info = route_save.small_info,
      big_info = route_save.big_info, id_user = route_save.id_user, stamp = now() WHERE r.id = route_save.id;
  END IF;
  RETURN id;
END $$;

-- Locations (plants): loading and unloading places, some of a customer; wgs_x/wgs_y NULL: not located yet;
-- export: the place's state towards the order system it came from.
CREATE TABLE IF NOT EXISTS etuser.sped_location (id serial PRIMARY KEY, id_country int NOT NULL DEFAULT -1,
  flag int NOT NULL DEFAULT 0, id_customer int NOT NULL DEFAULT -1, id_user int NOT NULL DEFAULT -1,
  date_last_usage timestamp NOT NULL DEFAULT now(), stamp timestamp NOT NULL DEFAULT now(), location text NOT NULL DEFAULT '',
  postcode text NOT NULL DEFAULT '', city text NOT NULL DEFAULT '', street text NOT NULL DEFAULT '',
  street_number text NOT NULL DEFAULT '', type text NOT NULL DEFAULT '', state text NOT NULL DEFAULT '',
  id_external text NOT NULL DEFAULT '', wgs_x float8, wgs_y float8, radius int NOT NULL DEFAULT 0,
  code text NOT NULL DEFAULT '', export int NOT NULL DEFAULT 0);
-- id, id_customer, id_country -1: any; export left out: any
CREATE OR REPLACE FUNCTION etuser.sped_locationgetdata(id int, id_customer int DEFAULT -1, id_country int DEFAULT -1,
  export int DEFAULT NULL)
RETURNS TABLE (id int, id_country int, flag int, id_customer int, id_user int, date_last_usage timestamp, stamp timestamp,
  location text, postcode text, country_code text, street text, street_number text, city text, type text, state text,
  id_external text, wgs_x float8, wgs_y float8, radius int, code text) LANGUAGE sql STABLE AS $$
  SELECT l.id, l.id_country, l.flag, l.id_customer, l.id_user, l.date_last_usage, l.stamp, l.location, l.postcode,
    coalesce(c.cid, ''), l.street, l.street_number, l.city, l.type, l.state, l.id_external, l.wgs_x, l.wgs_y, l.radius, l.code
  FROM etuser.sped_location l LEFT JOIN etuser.country c ON c.id = l.id_country
  WHERE (sped_locationgetdata.id = -1 OR l.id = sped_locationgetdata.id)
    AND (sped_locationgetdata.id_customer = -1 OR l.id_customer = sped_locationgetdata.id_customer)
    AND (sped_locationgetdata.id_country = -1 OR l.id_country = sped_locationgetdata.id_country)
    AND (sped_locationgetdata.export IS NULL OR l.export = sped_locationgetdata.export)
  ORDER BY l.location, l.city, l.id $$;
-- The places still without a WGS position (to be located); validation: those of one export state (-1: any)
CREATE OR REPLACE FUNCTION etuser.sped_locationgetwgs()
RETURNS TABLE (id int, location text, postcode text, street text, street_number text, city text, country_code text)
LANGUAGE sql STABLE AS $$
  SELECT l.id, l.location, l.postcode, l.street, l.street_number, l.city, l.country_code
  FROM etuser.sped_locationgetdata(-1) l WHERE l.wgs_x IS NULL $$;
CREATE OR REPLACE FUNCTION etuser.sped_locationvalidation(export int)
RETURNS TABLE (id int, location text, postcode text, street text, street_number text, city text, country_code text,
  id_external text) LANGUAGE sql STABLE AS $$
  SELECT l.id, l.location, l.postcode, l.street, l.street_number, l.city, l.country_code, l.id_external
  FROM etuser.sped_locationgetdata(-1, -1, -1, CASE WHEN sped_locationvalidation.export = -1 THEN NULL ELSE sped_locationvalidation.export END) l
  WHERE l.wgs_x IS NULL $$;

-- The works (loading, unloading, …) of an order (id_order: the order, also called itinerary) at a place; id_order_in:
-- the inbound order the work carries out (-1: none). Read with their place and inbound order in sped_orders.sql.
CREATE TABLE IF NOT EXISTS etuser.sped_order_work (id serial PRIMARY KEY, id_order int NOT NULL DEFAULT -1,
  id_order_in int NOT NULL DEFAULT -1, id_order_in_work int NOT NULL DEFAULT -1, work_code_order int NOT NULL DEFAULT 0,
  work_code text NOT NULL, code text NOT NULL DEFAULT '', date timestamp NOT NULL, id_place int NOT NULL DEFAULT -1,
  weight float8 NOT NULL DEFAULT 0, volume float8 NOT NULL DEFAULT 0, note text NOT NULL DEFAULT '',
  temperature int NOT NULL DEFAULT 0, temperature2 int NOT NULL DEFAULT 0, change_pallet int NOT NULL DEFAULT 0,
  commodity text NOT NULL DEFAULT '', id_commodity int NOT NULL DEFAULT -1, commodity_amount float8 NOT NULL DEFAULT 0,
  id_commodity_unit int NOT NULL DEFAULT -1, pallet float8 NOT NULL DEFAULT 0, id_load int NOT NULL DEFAULT -1,
  id_adr int NOT NULL DEFAULT -1);

-- The cars' jobs (JobEntry.Types: 1 other, 2/3 an order without/with a route, 4 a route, 5/6 a service, …); id_parent:
-- the order or route the job is for; dates in UTC. A job row also carries its order (o_…, as sped_orderget gives it;
-- o_id -1: none) and its route result (rr_flags -1: none kept).
CREATE TABLE IF NOT EXISTS etuser.sped_car_job (id serial PRIMARY KEY, id_car int NOT NULL, type int NOT NULL,
  id_parent int NOT NULL DEFAULT -1, id_parent2 int NOT NULL DEFAULT -1, flags int NOT NULL DEFAULT 0,
  date_from timestamp NOT NULL, date_to timestamp NOT NULL, name text NOT NULL DEFAULT '', note text NOT NULL DEFAULT '',
  id_user int NOT NULL DEFAULT -1, stamp timestamp NOT NULL DEFAULT now());
DROP TYPE IF EXISTS etuser.sped_car_job_row CASCADE;
CREATE TYPE etuser.sped_car_job_row AS (id int, id_car int, o_id_car_et int, type int, id_parent int, id_parent2 int, flags int,
  date_from timestamp, date_to timestamp, name text, note text, rr_flags int, o_id int, o_id_route int, o_route text,
  o_id_car int, o_name_car text, o_spz_car text, o_sk_nazev text, o_name text, o_note text, o_id_customer int,
  o_id_customers text, o_id_actions text, o_id_centres text, o_id_transportsystems text, o_id_cargroups text, o_id_adrs text,
  o_weight float8, o_names_external text, o_customer text, o_price_amount float8, o_price_currency_id int,
  o_price_currency_code text, o_price_currency_abbrev text, o_price_type int, o_price_note text, o_flag int, o_order_term int,
  o_order_short int, o_order_version int, o_status int, o_prinevo_order text, o_trailer text, o_id_centre int,
  o_id_driver int, o_id_driver2 int, o_id_country_from int, o_id_location_from int, o_city_from text, o_location_from text,
  o_postcode_from text, o_country_code_from text, o_date_from timestamp, o_id_country_to int, o_id_location_to int,
  o_city_to text, o_location_to text, o_postcode_to text, o_country_code_to text, o_date_to timestamp,
  o_id_order_out_line int, o_id_haulier int, o_id_haulier_car int, o_id_haulier_car_wrap int, o_spedition_spz text,
  o_id_spedition_type int, o_id_car_type int, o_id_trailer int, o_sending int, o_id_user int, o_name_user text,
  o_cid_user text, o_stamp timestamp, o_id_user_last_change int, o_name_last_user text, o_last_changed timestamp,
  o_postpone_sending timestamp, o_date_sending timestamp, "o_DVL_note" text, o_distance_planned float8,
  o_distance_planned_loaded float8, o_distance_planned_unloaded float8);
-- The jobs of a car (id_car), of an order or route (type, id_parent) or one job (id); NULL: any
CREATE OR REPLACE FUNCTION etuser.sped_car_jobs(id int, type int, id_parent int, id_car int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.sped_car_job_row LANGUAGE sql STABLE AS $$
  SELECT j.id, j.id_car, j.id_car, j.type, j.id_parent, j.id_parent2, j.flags, j.date_from, j.date_to, j.name, j.note, -1,
    coalesce(o.id, -1), o.id_route, o.route, o.id_car, o.name_car, o.spz_car, o.sk_nazev, o.name, o.note, o.id_customer,
    o.id_customers, o.id_actions, o.id_centres, o.id_transportsystems, o.id_cargroups, o.id_adrs, o.weight, o.names_external,
    o.customer, o.price_amount, o.price_currency_id, o.price_currency_code, o.price_currency_abbrev, o.price_type,
    o.price_note, o.flag, o.order_term, o.order_short, o.order_version, o.status, o.prinevo_order, o.trailer, o.id_centre,
    o.id_driver, o.id_driver2, o.id_country_from, o.id_location_from, o.city_from, o.location_from, o.postcode_from,
    o.country_code_from, o.date_from, o.id_country_to, o.id_location_to, o.city_to, o.location_to, o.postcode_to,
    o.country_code_to, o.date_to, o.id_order_out_line, o.id_haulier, o.id_haulier_car, o.id_haulier_car_wrap,
    o.spedition_spz, o.id_spedition_type, o.id_car_type, o.id_trailer, o.sending, o.id_user, o.name_user, o.cid_user,
    o.stamp, o.id_user_last_change, o.name_last_user, o.last_changed, o.postpone_sending, o.date_sending, o."DVL_note",
    o.distance_planned, o.distance_planned_loaded, o.distance_planned_unloaded
  FROM etuser.sped_car_job j
  LEFT JOIN LATERAL etuser.sped_orderget(CASE WHEN j.type IN (2, 3) AND j.id_parent <> -1 THEN j.id_parent ELSE -2 END) o ON true
  WHERE j.id = coalesce(sped_car_jobs.id, j.id) AND j.type = coalesce(sped_car_jobs.type, j.type)
    AND j.id_parent = coalesce(sped_car_jobs.id_parent, j.id_parent) AND j.id_car = coalesce(sped_car_jobs.id_car, j.id_car)
    AND j.date_to >= coalesce(sped_car_jobs.date_from, j.date_to) AND j.date_from <= coalesce(sped_car_jobs.date_to, j.date_from)
  ORDER BY j.date_from, j.id $$;
CREATE OR REPLACE FUNCTION etuser.sped_cargetjob(id int DEFAULT NULL, type int DEFAULT NULL, id_parent int DEFAULT NULL)
RETURNS SETOF etuser.sped_car_job_row LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.sped_car_jobs(sped_cargetjob.id, sped_cargetjob.type, sped_cargetjob.id_parent, NULL, NULL, NULL) $$;
-- The car's jobs that reach into the period
CREATE OR REPLACE FUNCTION etuser.sped_cargetjobs(id_car int, date_from timestamp, date_to timestamp, language int, id_user int)
RETURNS SETOF etuser.sped_car_job_row LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.sped_car_jobs(NULL, NULL, NULL, sped_cargetjobs.id_car, sped_cargetjobs.date_from, sped_cargetjobs.date_to) $$;
-- Updates the job id, or adds it when there is none (a new job: -1, or 0 when it was looked up by its order)
CREATE OR REPLACE FUNCTION etuser.sped_carupdatejobs(id int, id_car int, type int, id_parent int, date_from timestamp,
  date_to timestamp, name text, note text, flags int, id_user int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.sped_car_job j SET id_car = sped_carupdatejobs.id_car, type = sped_carupdatejobs.type,
    id_parent = sped_carupdatejobs.id_parent, date_from = sped_carupdatejobs.date_from, date_to = sped_carupdatejobs.date_to,
    name = sped_carupdatejobs.name, note = sped_carupdatejobs.note, flags = sped_carupdatejobs.flags,
    id_user = sped_carupdatejobs.id_user, stamp = now() WHERE j.id = sped_carupdatejobs.id;
  INSERT INTO etuser.sped_car_job (id_car, type, id_parent, date_from, date_to, name, note, flags, id_user)
  SELECT id_car, type, id_parent, date_from, date_to, name, note, flags, id_user
  WHERE NOT EXISTS (SELECT 1 FROM etuser.sped_car_job j WHERE j.id = sped_carupdatejobs.id) $$;

-- A driver's jobs (DriverJobType 6, on a car): the car jobs of the orders he drives (sped_order's id_driver)
CREATE OR REPLACE FUNCTION etuser.sped_drivergetjobs(id_driver int, id_user int)
RETURNS TABLE (id int, id_driver int, flags int, type int, date_from timestamp, date_to timestamp, name text, note text,
  id_car int, name_car text) LANGUAGE sql STABLE AS $$
  SELECT j.id, o.id_driver, j.flags, 6, j.date_from, j.date_to, j.name, j.note, j.id_car, coalesce(c.nazev, '')
  FROM etuser.sped_car_job j JOIN etuser.sped_order o ON o.id = j.id_parent LEFT JOIN etuser.car c ON c.id = j.id_car
  WHERE j.type IN (2, 3) AND o.id_driver = sped_drivergetjobs.id_driver ORDER BY j.date_from, j.id $$;

-- The cars' services booked in LODiS (valid 1: still valid); id_car -1: all
CREATE TABLE IF NOT EXISTS etuser.car_service_lodis (id serial PRIMARY KEY, id_car int NOT NULL, date_from timestamp NOT NULL,
  date_to timestamp NOT NULL, note text NOT NULL DEFAULT '', place_info text NOT NULL DEFAULT '', valid int NOT NULL DEFAULT 1);
CREATE OR REPLACE FUNCTION etuser.carservicelodis_get(id_car int DEFAULT -1)
RETURNS TABLE (id int, id_car int, date_from timestamp, date_to timestamp, note text, place_info text, valid int)
LANGUAGE sql STABLE AS $$
  SELECT s.id, s.id_car, s.date_from, s.date_to, s.note, s.place_info, s.valid FROM etuser.car_service_lodis s
  WHERE carservicelodis_get.id_car = -1 OR s.id_car = carservicelodis_get.id_car ORDER BY s.date_from, s.id $$;

-- The terminal in the cab: "status|status time|sw|type|hw|language|info time" as TerminalInfo reads it ('': unknown)
ALTER TABLE etuser.car ADD COLUMN IF NOT EXISTS terminal_info text NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS id_car_centre int NOT NULL DEFAULT -1;
CREATE OR REPLACE FUNCTION etuser.terminal_gettype(id_car int) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT coalesce((SELECT split_part(c.terminal_info, '|', 4) FROM etuser.car c WHERE c.id = terminal_gettype.id_car), '') $$;

-- The cars as the forwarding lists show them (the car is its own ET car): group (plan.sql's car_group), drivers
-- (those whose card is in its tachograph, plan.sql), unit, centre, the last sample (time 1900-01-01 without one) and
-- the trailer in it, the destination of the order it is on now (CarWithoutActiveOrder 1: none), its AETR record
-- (records.sql, aetr_get's; aetr_id -1: none). No work report (td_work_code '') is kept.
-- id -1: all; id_filter: a saved car filter (type 11) or -1; flags: nothing to choose here.
DROP FUNCTION IF EXISTS etuser.sped_carget(int, int, int, int);
CREATE FUNCTION etuser.sped_carget(id_user int, id int DEFAULT -1, flags int DEFAULT 0, id_filter int DEFAULT -1)
RETURNS TABLE (id int, id_et int, id_group int, "group" text, id_et_driver_plan int, id_et_driver_real int,
  id_et_codriver_plan int, id_et_codriver_real int, driver text, driver_real text, codriver text, codriver_real text,
  id_mj int, id_protocol int, flags int, name text, note text, spz text, model text, variant text, trailer_name text,
  trailer_spz text, td_work_code text, td_date timestamp, td_params text, locality text, country_code text, "DATE" timestamp,
  phone text, car_phone text, id_car_centre int, car_centre text, "CarWithoutActiveOrder" int, id_country_to int,
  id_location_to int, city_to text, location_to text, postcode_to text, country_code_to text, date_to timestamp,
  aetr_id int, aetr_id_car int, aetr_id_driver int, aetr_id_last_driver int, aetr_id_last_codriver int,
  aetr_remain_run int, aetr_remain_run2 int, aetr_remain_were1 int, aetr_remain_were2 int, aetr_last_sample timestamp,
  aetr_last_work_begin timestamp, aetr_last_work_begin2 timestamp, aetr_actual_work int, aetr_actual_work2 int,
  aetr_date_last_repare timestamp, terminal_info text, terminal_time_correction float8, terminal_hw text, terminal_firmware text)
LANGUAGE sql STABLE AS $$
  SELECT c.id, c.id, coalesce(g.id, -1), coalesce(g.name, ''), -1, coalesce(d1.id, -1), -1, coalesce(d2.id, -1), '',
    coalesce(d1.surname || ' ' || d1.firstname, ''), '', coalesce(d2.surname || ' ' || d2.firstname, ''), c.id_mj,
    c.id_protocol, 0, c.nazev, '', c.spz, '', '', coalesce(t.nazev, ''), coalesce(t.spz, ''), '', NULL::timestamp, '',
    coalesce(s.locality, ''), coalesce(s.loc_country_code, ''), coalesce(s.sample_time, '1900-01-01'),
    coalesce(m.phone_number, ''), c.car_phone, c.id_car_centre, coalesce(cc.name, ''), (a.id IS NULL)::int, -1, -1,
    coalesce(a.city_to, ''), coalesce(a.city_to, ''), '', '', coalesce(a.date_to, '1900-01-01'), coalesce(r.id, -1), r.id_car,
    r.id_driver, r.id_last_driver, r.id_last_codriver, r.remain_run, r.remain_run2, r.remain_were1, r.remain_were2,
    r.last_sample, r.last_work_begin, r.last_work_begin2, r.actual_work, r.actual_work2, r.date_last_repare,
    c.terminal_info, 0::float8, '', ''
  FROM etuser.car c
  LEFT JOIN LATERAL etuser.car_group(c.id) g ON true
  LEFT JOIN LATERAL (SELECT d.* FROM etuser.driver d WHERE d.id_car = c.id ORDER BY d.id LIMIT 1) d1 ON true
  LEFT JOIN LATERAL (SELECT d.* FROM etuser.driver d WHERE d.id_car = c.id ORDER BY d.id OFFSET 1 LIMIT 1) d2 ON true
  LEFT JOIN etuser.mj m ON m.id = c.id_mj
  LEFT JOIN etuser.car_centre cc ON cc.id = c.id_car_centre
  LEFT JOIN LATERAL (SELECT x.locality, x.loc_country_code, x.sample_time, x.id_trailer FROM etuser.car_data x
    WHERE x.id_car = c.id ORDER BY x.sample_time DESC LIMIT 1) s ON true
  LEFT JOIN etuser.trailer t ON t.id = s.id_trailer
  LEFT JOIN LATERAL (SELECT o.id, o.city_to, o.date_to FROM etuser.sped_car_job j JOIN etuser.sped_order o ON o.id = j.id_parent
    WHERE j.id_car = c.id AND j.type IN (2, 3) AND (now() AT TIME ZONE 'utc') BETWEEN j.date_from AND j.date_to
    ORDER BY j.date_from DESC LIMIT 1) a ON true
  LEFT JOIN LATERAL etuser.aetr_get(id_car => c.id) r ON true
  WHERE (sped_carget.id = -1 OR c.id = sped_carget.id) AND (sped_carget.id_filter = -1
    OR c.id IN (SELECT f.id_item FROM etuser.sped_filter_item f WHERE f.id_group = sped_carget.id_filter))
  ORDER BY c.nazev, c.id $$;

-- The drivers as the forwarding lists show them (names and cid as driver_get gives them); the real car is the one
-- whose tachograph holds the card; the driver's AETR record (records.sql; aetr_id -1: none). No planned car or
-- holiday count is kept. id -1: all.
DROP FUNCTION IF EXISTS etuser.sped_driverget(int, int);
CREATE FUNCTION etuser.sped_driverget(id int, id_user int)
RETURNS TABLE (id int, cid text, flags int, name text, location text, phone text, note text, id_car int, car text,
  id_car_real int, car_real_name text, car_real_spz text, remain_holiday int,
  aetr_id int, aetr_id_car int, aetr_id_driver int, aetr_id_last_driver int, aetr_id_last_codriver int,
  aetr_remain_run int, aetr_remain_run2 int, aetr_remain_were1 int, aetr_remain_were2 int, aetr_last_sample timestamp,
  aetr_last_work_begin timestamp, aetr_last_work_begin2 timestamp, aetr_actual_work int, aetr_actual_work2 int,
  aetr_date_last_repare timestamp) LANGUAGE sql STABLE AS $$
  SELECT d.id, d.id::text, 0, d.surname || ' ' || d.firstname, '', '', '', -1, '', coalesce(c.id, -1), coalesce(c.nazev, ''),
    coalesce(c.spz, ''), 0, coalesce(a.id, -1), a.id_car, a.id_driver, a.id_last_driver, a.id_last_codriver, a.remain_run,
    a.remain_run2, a.remain_were1, a.remain_were2, a.last_sample, a.last_work_begin, a.last_work_begin2, a.actual_work,
    a.actual_work2, a.date_last_repare
  FROM etuser.driver d LEFT JOIN etuser.car c ON c.id = d.id_car LEFT JOIN LATERAL etuser.aetr_get(id_driver => d.id) a ON true
  WHERE sped_driverget.id = -1 OR d.id = sped_driverget.id ORDER BY d.surname, d.firstname, d.id $$;
