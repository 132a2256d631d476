-- Freight forwarding (Common's SpedUtils 5, 6, 8, 9, 10, 2.2 and CMaturity): orders (itineraries) by car, incoming
-- orders and the itineraries that carry them, their code lists, hauliers with their cars and trailers, clients, car
-- lockouts, trip sheets (zpvnd) with their summaries and the drivers' evaluations. Times are UTC.

-- Orders (itineraries) and sped_orderget are common.sql's.
-- The order's status (OrderInfo.SaveStatus) with the number its terminal knows it by: who changed it and when
CREATE OR REPLACE FUNCTION etuser.sped_orderupdatemulti(id int, status_new int, order_short int, id_user int)
RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.sped_order o SET status = status_new, order_short = sped_orderupdatemulti.order_short,
    id_user_last_change = sped_orderupdatemulti.id_user, last_changed = now() AT TIME ZONE 'UTC'
  WHERE o.id = sped_orderupdatemulti.id $$;
-- The car's orders, by their start
CREATE OR REPLACE FUNCTION etuser.sped_ordergetbycar(id_car int, id_user int)
RETURNS SETOF etuser.sped_order_row LANGUAGE sql STABLE AS $$
  SELECT g.* FROM etuser.sped_orderget(-1, id_user => sped_ordergetbycar.id_user) g JOIN etuser.sped_order o ON o.id = g.id
  WHERE o.id_car = sped_ordergetbycar.id_car ORDER BY o.date_from, o.id $$;
-- The order whose route has the route result
SET check_function_bodies = off; -- the routes are db/sped.sql's
CREATE OR REPLACE FUNCTION etuser.getitibyroute(id_route_result int) RETURNS TABLE (id_iti int) LANGUAGE sql STABLE AS $$
  SELECT o.id FROM etuser.sped_order o JOIN etuser.sped_route r ON r.id = o.id_route
  WHERE r.id_route_result = getitibyroute.id_route_result ORDER BY o.id LIMIT 1 $$;
RESET check_function_bodies;

-- Code lists (list: orderinline, ordersline, deadlinetype, cargroup, speditiontype, action, adr, wrapunit): a name,
-- a description, the id in an outside system; wrap units also a flag and a stamp.
CREATE TABLE IF NOT EXISTS etuser.sped_codelist (id serial PRIMARY KEY, list text NOT NULL, name text NOT NULL,
  "desc" text NOT NULL DEFAULT '', id_external text NOT NULL DEFAULT '', flag int NOT NULL DEFAULT 0,
  stamp timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC'));
-- One item, or (id -1) the list's items, led (with_none) by the row -1 "not set" whose texts the readers give themselves
CREATE OR REPLACE FUNCTION etuser.sped_codelist_get(list text, id int, with_none boolean)
RETURNS TABLE (id int, name text, "desc" text, id_external text, flag int, stamp timestamp) LANGUAGE sql STABLE AS $$
  SELECT -1, '', '', '', 0, now() AT TIME ZONE 'UTC' WHERE with_none AND sped_codelist_get.id = -1
  UNION ALL
  SELECT c.id, c.name, c."desc", c.id_external, c.flag, c.stamp FROM etuser.sped_codelist c
  WHERE c.list = sped_codelist_get.list AND sped_codelist_get.id IN (-1, c.id) ORDER BY 1 $$;
CREATE OR REPLACE FUNCTION etuser.sped_orderinline_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c."desc", c.id_external FROM etuser.sped_codelist_get('orderinline', sped_orderinline_get.id, true) c $$;
CREATE OR REPLACE FUNCTION etuser.sped_ordersline_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c."desc", c.id_external FROM etuser.sped_codelist_get('ordersline', sped_ordersline_get.id, true) c $$;
CREATE OR REPLACE FUNCTION etuser.sped_deadlinetype_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c."desc", c.id_external FROM etuser.sped_codelist_get('deadlinetype', sped_deadlinetype_get.id, true) c $$;
CREATE OR REPLACE FUNCTION etuser.sped_ordercargroup_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c."desc", c.id_external FROM etuser.sped_codelist_get('cargroup', sped_ordercargroup_get.id, true) c $$;
CREATE OR REPLACE FUNCTION etuser.sped_speditiontype_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c."desc", c.id_external FROM etuser.sped_codelist_get('speditiontype', sped_speditiontype_get.id, true) c $$;
CREATE OR REPLACE FUNCTION etuser.sped_orderaction_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c."desc", c.id_external FROM etuser.sped_codelist_get('action', sped_orderaction_get.id, true) c $$;
CREATE OR REPLACE FUNCTION etuser.sped_orderadr_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, "desc" text, id_external text) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.name, c."desc", c.id_external FROM etuser.sped_codelist_get('adr', sped_orderadr_get.id, true) c $$;
CREATE OR REPLACE FUNCTION etuser.sped_wrapunit_get(id int DEFAULT -1)
RETURNS TABLE (id int, name text, "desc" text, id_external text, flag int, stamp timestamp) LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.sped_codelist_get('wrapunit', sped_wrapunit_get.id, false) $$;

-- Incoming orders: what a customer ordered, carried by an itinerary (id_order_out, -1: none yet) whose car is theirs;
-- a part (part 1, 2, …) of a divided order names it as id_parent. price_currency: the currency's code.
CREATE TABLE IF NOT EXISTS etuser.sped_order_in (id serial PRIMARY KEY, name text NOT NULL, order_no text NOT NULL DEFAULT '',
  note text NOT NULL DEFAULT '', id_customer int NOT NULL DEFAULT -1, id_centre int NOT NULL DEFAULT -1,
  id_order_out int NOT NULL DEFAULT -1, id_parent int NOT NULL DEFAULT -1, part int NOT NULL DEFAULT 0,
  flag int NOT NULL DEFAULT 0, status int NOT NULL DEFAULT 0, price_amount float8 NOT NULL DEFAULT 0,
  price_currency text NOT NULL DEFAULT '', country_code_from text NOT NULL DEFAULT '', city_from text NOT NULL DEFAULT '',
  date_from timestamp NOT NULL, country_code_to text NOT NULL DEFAULT '', city_to text NOT NULL DEFAULT '',
  date_to timestamp NOT NULL, weight float8 NOT NULL DEFAULT 0, volume float8 NOT NULL DEFAULT 0,
  id_user int NOT NULL DEFAULT -1, id_mediate int NOT NULL DEFAULT -1, id_maturity int NOT NULL DEFAULT -1,
  id_haulier int NOT NULL DEFAULT -1, id_haulier_car int NOT NULL DEFAULT -1, id_haulier_car_wrap int NOT NULL DEFAULT -1,
  spedition_spz text NOT NULL DEFAULT '', id_order_in_line int NOT NULL DEFAULT -1, id_deadlinetype int NOT NULL DEFAULT -1,
  id_cargroup int NOT NULL DEFAULT -1, id_spedition_type int NOT NULL DEFAULT -1, id_action int NOT NULL DEFAULT -1,
  id_adr int NOT NULL DEFAULT -1, id_client int NOT NULL DEFAULT -1, delete_reason text NOT NULL DEFAULT '',
  stamp timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC'));
-- The works of orders (sped.sql) with their place and the inbound order they carry out (its name and customer)
DROP VIEW IF EXISTS etuser.sped_order_work_place CASCADE;
CREATE VIEW etuser.sped_order_work_place AS SELECT w.id, w.id_order, w.id_order_in, w.work_code_order, w.work_code, w.code,
  w.date, w.id_place, coalesce(l.id_country, -1) AS id_country, coalesce(l.location, '') AS location, coalesce(l.city, '') AS city,
  coalesce(l.street, '') AS street, coalesce(l.postcode, '') AS postcode, coalesce(c.cid, '') AS country_code, w.weight,
  w.volume, w.note, w.temperature, w.temperature2, w.change_pallet, w.commodity, w.id_commodity,
  coalesce(i.name, '') AS order_in_name, coalesce(cu.name, '') AS order_in_customer, w.id_order_in_work, w.commodity_amount,
  w.id_commodity_unit, w.pallet, w.id_load, w.id_adr
  FROM etuser.sped_order_work w LEFT JOIN etuser.sped_location l ON l.id = w.id_place LEFT JOIN etuser.country c ON c.id = l.id_country
  LEFT JOIN etuser.sped_order_in i ON i.id = w.id_order_in LEFT JOIN etuser.sped_customer cu ON cu.id = i.id_customer;
CREATE OR REPLACE FUNCTION etuser.sped_ordergetworks(id_order int) RETURNS SETOF etuser.sped_order_work_place
LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.sped_order_work_place w WHERE w.id_order = sped_ordergetworks.id_order ORDER BY w.work_code_order, w.date, w.id $$;
-- An inbound order's works; id_iti: only those of that order (itinerary)
CREATE OR REPLACE FUNCTION etuser.sped_orderingetworks(id_order int, id_iti int DEFAULT -1) RETURNS SETOF etuser.sped_order_work_place
LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.sped_order_work_place w WHERE w.id_order_in = sped_orderingetworks.id_order
    AND (sped_orderingetworks.id_iti = -1 OR w.id_order = sped_orderingetworks.id_iti) ORDER BY w.date, w.id $$;
-- A customer's terms of payment (maturity: days)
CREATE TABLE IF NOT EXISTS etuser.sped_maturity (id serial PRIMARY KEY, id_customer int NOT NULL, maturity int NOT NULL,
  type text NOT NULL DEFAULT '', note text NOT NULL DEFAULT '');

-- Hauliers: customers (common.sql) that carry orders for us, their cars (spzn: the trailer's plate) and trailers
ALTER TABLE etuser.sped_customer ADD COLUMN IF NOT EXISTS haulier boolean NOT NULL DEFAULT false,
  ADD COLUMN IF NOT EXISTS stamp timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC');
CREATE TABLE IF NOT EXISTS etuser.sped_haulier_car (id serial PRIMARY KEY, id_sped_customers int NOT NULL, spz text NOT NULL,
  spzn text NOT NULL DEFAULT '', name text NOT NULL DEFAULT '', "desc" text NOT NULL DEFAULT '',
  id_external text NOT NULL DEFAULT '', flag int NOT NULL DEFAULT 0, id_user int NOT NULL DEFAULT -1,
  stamp timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC'));
CREATE TABLE IF NOT EXISTS etuser.sped_haulier_car_wrap (id serial PRIMARY KEY, id_sped_haulier_car int NOT NULL,
  name text NOT NULL, "desc" text NOT NULL DEFAULT '', id_external text NOT NULL DEFAULT '', flag int NOT NULL DEFAULT 0,
  stamp timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'UTC'));
-- id -1: all. Last usage: the last incoming order they carry (else the stamp); state A: active (none here is other).
CREATE OR REPLACE FUNCTION etuser.sped_haulier_get(id int DEFAULT -1)
RETURNS TABLE (id int, id_user int, date_last_usage timestamp, stamp timestamp, name text, ic text, dic text,
  id_external text, state text, relation text, flag int, r_id int, r_id_msg int, r_name text, r_id_external text,
  id_location int, city text, street text, postcode text, id_country int) LANGUAGE sql STABLE AS $$
  SELECT c.id, -1, coalesce((SELECT max(i.date_from) FROM etuser.sped_order_in i WHERE i.id_haulier = c.id), c.stamp), c.stamp,
    c.name, c.ic, c.dic, c.id_external, 'A', '', 0, -1, -1, '', '', -1, '', '', '', -1
  FROM etuser.sped_customer c WHERE c.haulier AND sped_haulier_get.id IN (-1, c.id) ORDER BY c.name, c.id $$;
CREATE OR REPLACE FUNCTION etuser.sped_hauliercar_get(id int DEFAULT -1)
RETURNS TABLE (id int, id_user int, id_sped_customers int, flag int, spz text, spzn text, name text, "desc" text,
  id_external text, stamp timestamp) LANGUAGE sql STABLE AS $$
  SELECT h.id, h.id_user, h.id_sped_customers, h.flag, h.spz, h.spzn, h.name, h."desc", h.id_external, h.stamp
  FROM etuser.sped_haulier_car h WHERE sped_hauliercar_get.id IN (-1, h.id) ORDER BY h.spz, h.id $$;
CREATE OR REPLACE FUNCTION etuser.sped_hauliercarwrap_get(id int DEFAULT -1)
RETURNS TABLE (id int, id_sped_haulier_car int, flag int, name text, "desc" text, id_external text, stamp timestamp)
LANGUAGE sql STABLE AS $$
  SELECT w.id, w.id_sped_haulier_car, w.flag, w.name, w."desc", w.id_external, w.stamp
  FROM etuser.sped_haulier_car_wrap w WHERE sped_hauliercarwrap_get.id IN (-1, w.id) ORDER BY w.name, w.id $$;

-- Incoming orders: one (id) or all (id -1) that match the filters (-1 / NULL: any); all 0 leaves out the deleted
-- (flag 8) from a list. The spans [date_from, date_to] overlap.
CREATE OR REPLACE FUNCTION etuser.sped_orderinget(id int, id_user_group int, order_out int DEFAULT -1, "all" int DEFAULT 0,
  id_user int DEFAULT -1, date_from timestamp DEFAULT NULL, date_to timestamp DEFAULT NULL, id_parent int DEFAULT -1)
RETURNS TABLE (id int, name text, order_no text, stamp timestamp, last_changed timestamp, date_from timestamp,
  date_to timestamp, id_customer int, id_plant int, note text, price_amount float8, price_currency_id int,
  price_currency_code text, price_currency_abbrev text, price_type int, id_user int, name_user text, cid_user text,
  id_user_last_change int, name_last_user text, export int, id_route int, id_parent int, part int, flag int, order_out int,
  id_car int, vat float8, price_note text, car_type text, id_car_et int, car_name text, id_centre int, id_order_type int,
  id_transport_system int, order_short int, status int, id_country_from int, id_location_from int, city_from text,
  location_from text, postcode_from text, country_code_from text, id_country_to int, id_location_to int, city_to text,
  location_to text, postcode_to text, country_code_to text, id_maturity int, maturity int, toll_type int,
  toll_amount float8, toll_currency_id int, toll_currency_code text, toll_currency_abbrev text, price_category_id int,
  invoice_note text, id_mediate int, "id_VATBreakdown" int, id_haulier int, spedition_spz text, id_invoice int,
  id_consignee int, id_consignee_address int, delete_reason text, id_order_in_line int, id_order_out_line int,
  id_deadlinetype int, id_haulier_car int, id_haulier_car_wrap int, id_cargroup int, id_spedition_type int,
  received timestamp, id_car_type int, name_external text, id_action int, id_adr int, note_into_invoice text,
  note_for_invoice text, code text, weight float8, volume float8, id_client int) LANGUAGE sql STABLE AS $$
  SELECT i.id, i.name, i.order_no, i.stamp, i.stamp, i.date_from, i.date_to, i.id_customer, -1, i.note, i.price_amount, -1,
    i.price_currency, i.price_currency, 0, i.id_user, coalesce(u.nazev, ''), coalesce(u.cid, ''), i.id_user,
    coalesce(u.nazev, ''), 0, -1, i.id_parent, i.part, i.flag, i.id_order_out, coalesce(o.id_car, -1), 0, '', '',
    coalesce(o.id_car, -1), coalesce(c.nazev, ''), i.id_centre, -1, -1, -1, i.status, -1, -1, i.city_from, i.city_from, '',
    i.country_code_from, -1, -1, i.city_to, i.city_to, '', i.country_code_to, i.id_maturity, coalesce(m.maturity, -1), -1,
    0, -1, '', '', -1, '', i.id_mediate, -1, i.id_haulier, i.spedition_spz, -1, -1, -1, i.delete_reason, i.id_order_in_line,
    coalesce(o.id_order_out_line, -1), i.id_deadlinetype, i.id_haulier_car, i.id_haulier_car_wrap, i.id_cargroup,
    i.id_spedition_type, i.stamp, -1, '', i.id_action, i.id_adr, '', '', '', i.weight, i.volume, i.id_client
  FROM etuser.sped_order_in i LEFT JOIN etuser.sped_order o ON o.id = i.id_order_out LEFT JOIN etuser.car c ON c.id = o.id_car
  LEFT JOIN etuser.users u ON u.id = i.id_user LEFT JOIN etuser.sped_maturity m ON m.id = i.id_maturity
  WHERE sped_orderinget.id IN (-1, i.id) AND sped_orderinget.order_out IN (-1, i.id_order_out)
    AND ("all" = 1 OR sped_orderinget.id <> -1 OR i.flag & 8 = 0) AND sped_orderinget.id_user IN (-1, i.id_user)
    AND i.date_to >= coalesce(sped_orderinget.date_from, i.date_to) AND i.date_from <= coalesce(sped_orderinget.date_to, i.date_from)
    AND sped_orderinget.id_parent IN (-1, i.id_parent)
  ORDER BY i.date_from, i.id $$;
-- The incoming orders that the car's itineraries carry (not the deleted)
CREATE OR REPLACE FUNCTION etuser.sped_orderingetbycar(id_car int, id_user int)
RETURNS TABLE (id int, name text, order_no text, stamp timestamp, last_changed timestamp, date_from timestamp,
  date_to timestamp, id_customer int, id_plant int, note text, price_amount float8, price_currency_id int,
  price_currency_code text, price_currency_abbrev text, price_type int, id_user int, name_user text, cid_user text,
  id_user_last_change int, name_last_user text, export int, id_route int, id_parent int, part int, flag int, order_out int,
  id_car int, vat float8, price_note text, car_type text, id_car_et int, car_name text, id_centre int, id_order_type int,
  id_transport_system int, order_short int, status int, id_country_from int, id_location_from int, city_from text,
  location_from text, postcode_from text, country_code_from text, id_country_to int, id_location_to int, city_to text,
  location_to text, postcode_to text, country_code_to text, id_maturity int, maturity int, toll_type int,
  toll_amount float8, toll_currency_id int, toll_currency_code text, toll_currency_abbrev text, price_category_id int,
  invoice_note text, id_mediate int, "id_VATBreakdown" int, id_haulier int, spedition_spz text, id_invoice int,
  id_consignee int, id_consignee_address int, delete_reason text, id_order_in_line int, id_order_out_line int,
  id_deadlinetype int, id_haulier_car int, id_haulier_car_wrap int, id_cargroup int, id_spedition_type int,
  received timestamp, id_car_type int, name_external text, id_action int, id_adr int, note_into_invoice text,
  note_for_invoice text, code text, weight float8, volume float8, id_client int) LANGUAGE sql STABLE AS $$
  SELECT g.* FROM etuser.sped_orderinget(-1, sped_orderingetbycar.id_user) g WHERE g.id_car = sped_orderingetbycar.id_car $$;

-- Which incoming orders an itinerary carries, and which itineraries carry (parts of) the same incoming orders
CREATE OR REPLACE FUNCTION etuser.sped_orderingetgroup(id_order int) RETURNS TABLE (id_order int, name text)
LANGUAGE sql STABLE AS $$
  SELECT i.id, i.name FROM etuser.sped_order_in i WHERE i.id_order_out = sped_orderingetgroup.id_order ORDER BY i.name, i.id $$;
CREATE OR REPLACE FUNCTION etuser.sped_ordergetgroup(id_order int) RETURNS TABLE (id_order int, name text)
LANGUAGE sql STABLE AS $$
  SELECT o.id, o.name FROM etuser.sped_order o WHERE o.id IN (
    SELECT p.id_order_out FROM etuser.sped_order_in p JOIN etuser.sped_order_in i
      ON CASE WHEN i.id_parent = -1 THEN i.id ELSE i.id_parent END = CASE WHEN p.id_parent = -1 THEN p.id ELSE p.id_parent END
    WHERE i.id_order_out = sped_ordergetgroup.id_order)
  ORDER BY o.name, o.id $$;
-- How many incoming orders the itinerary carries (a divided order once) and how many itineraries carry them
CREATE OR REPLACE FUNCTION etuser.sped_orderinoutrelation(id_iti int) RETURNS TABLE (order_count int, iti_count int)
LANGUAGE sql STABLE AS $$
  SELECT (SELECT count(DISTINCT CASE WHEN i.id_parent = -1 THEN i.id ELSE i.id_parent END)::int FROM etuser.sped_order_in i
          WHERE i.id_order_out = id_iti),
    (SELECT count(*)::int FROM etuser.sped_ordergetgroup(id_iti)) $$;

-- A car's tachograph (metres) and fuel used at t: its last sample's at or before t, else its first's after (0: none)
CREATE OR REPLACE FUNCTION etuser.sped_carcounters(id_car int, t timestamp) RETURNS TABLE (tachograph bigint, consumption float8)
LANGUAGE sql STABLE AS $$
  SELECT coalesce(max(x.tachograph), 0), coalesce(max(x.consumption), 0) FROM (
    SELECT d.distance + coalesce(d.distance_corr, 0) AS tachograph, d.consumption FROM etuser.car_data d
    WHERE d.id_car = sped_carcounters.id_car
    ORDER BY d.sample_time > t, abs(extract(epoch FROM d.sample_time - t)) LIMIT 1) x $$;

-- Incoming orders summed up (type 0: loaded, 1: unloaded from date_begin to date_end; -1 / NULL: any): the car and
-- tachograph (km) of their itinerary, km driven empty since the car's previous itinerary ended, the price in the
-- home currency's terms (exchange: the rate registers.sql archived for the home country last before the loading, -1:
-- none). Spedition: carried by a haulier. Nothing here invoices.
CREATE OR REPLACE FUNCTION etuser.sped_orderinsummary(id_orderin int, date_begin timestamp DEFAULT NULL,
  date_end timestamp DEFAULT NULL, id_customer int DEFAULT -1, id_centre int DEFAULT -1, type int DEFAULT 0)
RETURNS TABLE (order_name text, customer text, spedition int, date_load timestamp, date_unload timestamp, duzp timestamp,
  centre text, spz text, driver text, country_begin text, city_begin text, country_end text, city_end text,
  tachograph_begin int, tachograph_end int, empty_km int, loaded_km int, price_total float8, currency_code text,
  "currency_code_HC" text, exchange float8, weight int, invoice_name text, makeout timestamp, user_order text,
  user_mediate text, user_invoice text, pu int, fu int) LANGUAGE sql STABLE AS $$
  SELECT i.name, coalesce(cu.name, ''), (i.id_haulier <> -1)::int, i.date_from, i.date_to, '1900-01-01'::timestamp,
    coalesce(ce.name, ''), coalesce(c.spz, ''), coalesce(trim(d.surname || ' ' || d.firstname), ''), i.country_code_from,
    i.city_from, i.country_code_to, i.city_to, (b.tachograph / 1000)::int, (e.tachograph / 1000)::int,
    ((b.tachograph - coalesce(p.tachograph, b.tachograph)) / 1000)::int, ((e.tachograph - b.tachograph) / 1000)::int,
    i.price_amount, i.price_currency, h.currency, CASE WHEN i.price_currency = h.currency THEN 1 ELSE
      coalesce((SELECT a.exchange FROM etuser.currency_archive a WHERE a.currency_code = i.price_currency
        AND a.home_country = h.country AND a.date_from <= i.date_from ORDER BY a.date_from DESC LIMIT 1), -1) END,
    round(i.weight)::int, '', '1900-01-01'::timestamp, coalesce(u.nazev, ''), coalesce(m.nazev, ''), '', 0, 0
  FROM etuser.sped_order_in i
  LEFT JOIN etuser.sped_order o ON o.id = i.id_order_out LEFT JOIN etuser.car c ON c.id = o.id_car
  LEFT JOIN etuser.driver d ON d.id = o.id_driver LEFT JOIN etuser.car_centre ce ON ce.id = i.id_centre
  LEFT JOIN etuser.sped_customer cu ON cu.id = i.id_customer LEFT JOIN etuser.users u ON u.id = i.id_user
  LEFT JOIN etuser.users m ON m.id = i.id_mediate
  CROSS JOIN LATERAL etuser.sped_carcounters(coalesce(o.id_car, -1), i.date_from) b
  CROSS JOIN LATERAL etuser.sped_carcounters(coalesce(o.id_car, -1), i.date_to) e
  LEFT JOIN LATERAL (SELECT k.tachograph FROM etuser.sped_order q, etuser.sped_carcounters(q.id_car, q.date_to) k
    WHERE q.id_car = o.id_car AND q.id <> o.id AND q.date_to <= i.date_from ORDER BY q.date_to DESC LIMIT 1) p ON true
  CROSS JOIN (SELECT coalesce(max(x.currency), '') AS currency, max(s.value_text) AS country
    FROM etuser.system s LEFT JOIN etuser.currency_country x ON x.country = s.value_text
    WHERE s.name = 'HOME_COUNTRY_CODE') h
  WHERE sped_orderinsummary.id_orderin IN (-1, i.id) AND i.flag & 8 = 0
    AND sped_orderinsummary.id_customer IN (-1, i.id_customer) AND sped_orderinsummary.id_centre IN (-1, i.id_centre)
    AND CASE WHEN sped_orderinsummary.type = 1 THEN i.date_to ELSE i.date_from END
      BETWEEN coalesce(sped_orderinsummary.date_begin, '-infinity') AND coalesce(sped_orderinsummary.date_end, 'infinity')
  ORDER BY i.date_from, i.id $$;

-- Trip sheets (zpvnd): a car's trip from date_begin to date_end, closed at date_closing
CREATE TABLE IF NOT EXISTS etuser.sped_zpvnd (id serial PRIMARY KEY, name text NOT NULL, id_car int NOT NULL,
  date_begin timestamp NOT NULL, date_end timestamp NOT NULL, date_closing timestamp);
-- One trip sheet (id_zpv) or those that begin (type 0) or end (1) from date_begin to date_end: tachograph and km in
-- metres, loaded: on the car's itineraries within the trip, tkm: those km times their incoming orders' tonnes (weight kg).
CREATE OR REPLACE FUNCTION etuser.sped_zpvndsummary(id_zpv int, date_begin timestamp DEFAULT NULL,
  date_end timestamp DEFAULT NULL, type int DEFAULT 0)
RETURNS TABLE (zpvnd_name text, date_begin timestamp, date_end timestamp, spz text, tachograph_begin bigint,
  tachograph_end bigint, tkm float8, loaded_km int, unloaded_km int, consumption float8) LANGUAGE sql STABLE AS $$
  SELECT z.name, z.date_begin, z.date_end, c.spz, b.tachograph, e.tachograph, l.tkm, l.loaded::int,
    (e.tachograph - b.tachograph - l.loaded)::int, e.consumption - b.consumption
  FROM etuser.sped_zpvnd z JOIN etuser.car c ON c.id = z.id_car
  CROSS JOIN LATERAL etuser.sped_carcounters(z.id_car, z.date_begin) b
  CROSS JOIN LATERAL etuser.sped_carcounters(z.id_car, z.date_end) e
  CROSS JOIN LATERAL (SELECT coalesce(sum(ot.tachograph - of.tachograph), 0) AS loaded,
      coalesce(sum((ot.tachograph - of.tachograph) / 1000.0 * (SELECT coalesce(sum(i.weight), 0) FROM etuser.sped_order_in i
        WHERE i.id_order_out = o.id) / 1000), 0)::float8 AS tkm
    FROM etuser.sped_order o, etuser.sped_carcounters(o.id_car, o.date_from) of, etuser.sped_carcounters(o.id_car, o.date_to) ot
    WHERE o.id_car = z.id_car AND o.date_from >= z.date_begin AND o.date_to <= z.date_end) l
  WHERE CASE WHEN sped_zpvndsummary.id_zpv <> -1 THEN z.id = sped_zpvndsummary.id_zpv
    ELSE CASE WHEN sped_zpvndsummary.type = 1 THEN z.date_end ELSE z.date_begin END
      BETWEEN coalesce(sped_zpvndsummary.date_begin, '-infinity') AND coalesce(sped_zpvndsummary.date_end, 'infinity') END
  ORDER BY z.date_begin, z.id $$;

-- Drivers' evaluations: the grades, and the grade a driver got for a trip sheet
CREATE TABLE IF NOT EXISTS etuser.driver_evaluation (id serial PRIMARY KEY, evaluation int NOT NULL, name text NOT NULL);
CREATE OR REPLACE FUNCTION etuser.driverevaluation_get(id int DEFAULT -1) RETURNS TABLE (id int, evaluation int, name text)
LANGUAGE sql STABLE AS $$
  SELECT e.id, e.evaluation, e.name FROM etuser.driver_evaluation e WHERE driverevaluation_get.id IN (-1, e.id)
  ORDER BY e.evaluation, e.id $$;
CREATE TABLE IF NOT EXISTS etuser.driver_evaluation_history (id serial PRIMARY KEY, id_zpv int NOT NULL, id_driver int NOT NULL,
  id_evaluation int NOT NULL, note text NOT NULL DEFAULT '', id_user int NOT NULL DEFAULT -1);
-- One (id) or a trip sheet's (id_zpv); GetReport: a driver's of the trip sheets that end from date_from to date_to
CREATE OR REPLACE FUNCTION etuser.driverevaluationhistory_rows()
RETURNS TABLE (id int, id_zpv int, id_driver int, id_evaluation int, evaluation int, evaluation_name text, note text,
  id_user int, user_name text, date_closing timestamp, zpvnd_name text, date_end timestamp) LANGUAGE sql STABLE AS $$
  SELECT h.id, h.id_zpv, h.id_driver, h.id_evaluation, coalesce(e.evaluation, 0), coalesce(e.name, ''), h.note, h.id_user,
    coalesce(u.nazev, ''), z.date_closing, coalesce(z.name, ''), z.date_end
  FROM etuser.driver_evaluation_history h LEFT JOIN etuser.driver_evaluation e ON e.id = h.id_evaluation
  LEFT JOIN etuser.users u ON u.id = h.id_user LEFT JOIN etuser.sped_zpvnd z ON z.id = h.id_zpv $$;
CREATE OR REPLACE FUNCTION etuser.driverevaluationhistory_get(id int DEFAULT -1, id_zpv int DEFAULT -1)
RETURNS TABLE (id int, id_zpv int, id_driver int, id_evaluation int, evaluation int, evaluation_name text, note text,
  id_user int, user_name text, date_closing timestamp, zpvnd_name text) LANGUAGE sql STABLE AS $$
  SELECT r.id, r.id_zpv, r.id_driver, r.id_evaluation, r.evaluation, r.evaluation_name, r.note, r.id_user, r.user_name,
    r.date_closing, r.zpvnd_name
  FROM etuser.driverevaluationhistory_rows() r
  WHERE driverevaluationhistory_get.id IN (-1, r.id) AND driverevaluationhistory_get.id_zpv IN (-1, r.id_zpv) ORDER BY r.id $$;
CREATE OR REPLACE FUNCTION etuser.driverevaluationhistory_getreport(id_driver int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, id_zpv int, id_driver int, id_evaluation int, evaluation int, evaluation_name text, note text,
  id_user int, user_name text, date_closing timestamp, zpvnd_name text) LANGUAGE sql STABLE AS $$
  SELECT r.id, r.id_zpv, r.id_driver, r.id_evaluation, r.evaluation, r.evaluation_name, r.note, r.id_user, r.user_name,
    r.date_closing, r.zpvnd_name
  FROM etuser.driverevaluationhistory_rows() r
  WHERE r.id_driver = driverevaluationhistory_getreport.id_driver AND r.date_end BETWEEN date_from AND date_to
  ORDER BY r.date_end, r.id $$;
-- id -1: a new one; the id is returned
CREATE OR REPLACE FUNCTION etuser.driverevaluationhistory_save(id int, id_zpv int, id_evaluation int, id_driver int, note text,
  id_user int) RETURNS int LANGUAGE plpgsql AS $$
BEGIN
  IF id = -1 THEN
    INSERT INTO etuser.driver_evaluation_history (id_zpv, id_evaluation, id_driver, note, id_user)
    VALUES (id_zpv, id_evaluation, id_driver, note, id_user) RETURNING driver_evaluation_history.id INTO id;
  ELSE
    UPDATE etuser.driver_evaluation_history h SET id_zpv = driverevaluationhistory_save.id_zpv,
      id_evaluation = driverevaluationhistory_save.id_evaluation, id_driver = driverevaluationhistory_save.id_driver,
      note = driverevaluationhistory_save.note, id_user = driverevaluationhistory_save.id_user
    WHERE h.id = driverevaluationhistory_save.id;
  END IF;
  RETURN id;
END $$;
CREATE OR REPLACE FUNCTION etuser.driverevaluationhistory_delete(id int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.driver_evaluation_history h WHERE h.id = driverevaluationhistory_delete.id $$;

-- The order document's template for the user and language (else anyone's, any language's; -1)
CREATE TABLE IF NOT EXISTS etuser.sped_order_text (id_user int NOT NULL DEFAULT -1, language int NOT NULL DEFAULT -1,
  text text NOT NULL, PRIMARY KEY (id_user, language));
CREATE OR REPLACE FUNCTION etuser.sped_ordergettext(id_user int, language int, id_order int) RETURNS text
LANGUAGE sql STABLE AS $$
  SELECT t.text FROM etuser.sped_order_text t WHERE t.id_user IN (-1, sped_ordergettext.id_user)
    AND t.language IN (-1, sped_ordergettext.language)
  ORDER BY t.id_user = sped_ordergettext.id_user DESC, t.language = sped_ordergettext.language DESC LIMIT 1 $$;

-- A customer's terms of payment
CREATE OR REPLACE FUNCTION etuser.sped_maturitygetdata(id_customer int)
RETURNS TABLE (id_maturity int, maturity int, type text, note text) LANGUAGE sql STABLE AS $$
  SELECT m.id, m.maturity, m.type, m.note FROM etuser.sped_maturity m WHERE m.id_customer = sped_maturitygetdata.id_customer
  ORDER BY m.maturity, m.id $$;

-- Clients (id_client -1: all, led by the row -1 "not set")
CREATE TABLE IF NOT EXISTS etuser.client (id serial PRIMARY KEY, cid text NOT NULL, name text NOT NULL,
  note text NOT NULL DEFAULT '', flag int NOT NULL DEFAULT 0);
CREATE OR REPLACE FUNCTION etuser.client_get(id_client int DEFAULT -1)
RETURNS TABLE (id int, cid text, name text, note text, flag int) LANGUAGE sql STABLE AS $$
  SELECT -1, '', '', '', 0 WHERE id_client = -1
  UNION ALL
  SELECT c.id, c.cid, c.name, c.note, c.flag FROM etuser.client c WHERE id_client IN (-1, c.id) ORDER BY 1 $$;

-- Times a car is locked out of planning (valid 1); actual 1: those not over yet. id_car -1: every car's.
CREATE TABLE IF NOT EXISTS etuser.car_lockout (id serial PRIMARY KEY, id_car int NOT NULL, date_from timestamp NOT NULL,
  date_to timestamp NOT NULL, type text NOT NULL DEFAULT '', note text NOT NULL DEFAULT '', valid int NOT NULL DEFAULT 1,
  id_external int NOT NULL DEFAULT -1);
CREATE OR REPLACE FUNCTION etuser.carlockout_get(id_car int, actual int)
RETURNS TABLE (id int, id_car int, date_from timestamp, date_to timestamp, type text, note text, valid int, id_external int)
LANGUAGE sql STABLE AS $$
  SELECT l.id, l.id_car, l.date_from, l.date_to, l.type, l.note, l.valid, l.id_external FROM etuser.car_lockout l
  WHERE carlockout_get.id_car IN (-1, l.id_car) AND (actual = 0 OR l.date_to > now() AT TIME ZONE 'UTC')
  ORDER BY l.id_car, l.date_from $$;
