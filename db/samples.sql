-- Readers of the cars' samples (etuser.car_data, common.sql) and of what the decoders write besides (protocols.sql):
-- the car_sample view, the status (now, at an earlier time, in short), the history (of a car, by driver, by load
-- type), border crossings, run/stop points, the previous and next sample, the fuel statistics and pedal tables, the
-- tachograph's and the terminal's records, the drivers' logons and the works (drives and stands) of a car, of a
-- driver and in the logbook. Times in UTC.

-- One sample with the car, its group (plan.sql's car_group; -1: none) and unit
-- (protocols.sql: sim_tel its SIM), and its driver, codriver and trailer: every column the status, history and
-- correction windows read ("date": the sample time again, as CarData_GetNextRecord's readers name it)
DROP VIEW IF EXISTS etuser.car_sample CASCADE;
CREATE VIEW etuser.car_sample AS SELECT d.id, d.id_car, coalesce(g.id, -1) AS sk_id, d.status AS car_status, d.status,
  d.revolutions, d.weight, d.gps_valid, coalesce(m.phone_number, '') AS sim_tel, c.spz, c.nazev, ''::text AS model,
  coalesce(g.name, '') AS sk_nazev,
  d.loc_country_code, d.loc_country_code AS loc_country, d.locality, ''::text AS loc_point, -1 AS loc_point_id,
  ''::text AS loc_street, d.locality AS loc_city, coalesce(t.cid, '') AS trailer_ident, coalesce(t.nazev, '') AS trailer_nazev,
  coalesce(t.spz, '') AS trailer_spz, d.id_trailer AS trailer_id, coalesce(dr.card, '') AS driver_ident,
  coalesce(trim(dr.surname || ' ' || dr.firstname), '') AS driver_nazev, d.id_driver AS driver_id,
  coalesce(co.card, '') AS codriver_ident, coalesce(trim(co.surname || ' ' || co.firstname), '') AS codriver_nazev,
  d.id_codriver AS codriver_id, coalesce(trim(dr.surname || ' ' || dr.firstname), '') AS driver_name,
  coalesce(trim(co.surname || ' ' || co.firstname), '') AS codriver_name, coalesce(t.nazev, '') AS trailer_name,
  d.id_driver, d.id_codriver, d.id_trailer, coalesce(dr.card, '') AS driver_cid, coalesce(co.card, '') AS codriver_cid,
  d.sample_time, d.sample_time AS "date", coalesce(d.sample_send, d.sample_time) AS sample_send,
  coalesce(d.sample_saved, d.sample_time) AS sample_saved, etuser.oadate(coalesce(d.gps_time, d.sample_time)) AS gps_time,
  d.elevation, d.azimuth, 0::float8 AS fuel, d.power_main, d.power_bak, d.temperature,
  d.consumption, d.distance + coalesce(d.distance_corr, 0) AS tachograph, d.distance + coalesce(d.distance_corr, 0) AS distance,
  d.distance AS distance_gps, d.distance AS distance_tach, c.id_mj, c.id_protocol, 0 AS terminal_info_status,
  NULL::timestamp AS terminal_info_time, ''::text AS mu_firmware, d.sample_time AS last_communication, d.speed,
  d.speed_can, d.engine_status, d.engine_load, d.transmission, d.critical_braking, d.accelerator, d.pto_time,
  d.braking_count, d.engine_temperature, d.adblue, d.speed_change_counter, d.accelerator_counter, d.motootacky,
  d.cooling_temperature, d.fuel_temperature, d.oil_temperature, d.outside_temperature, d.outside_pressure, d.battery_can,
  d.brake_pads, d.engine_brake_counter, d.wgs_x, d.wgs_y, d.bin_in, d.bin_out, d.ana_in_1, d.ana_in_2, d.ana_in_3,
  d.ana_in_4, ''::text AS signals, ''::text AS signals_ana, 1::etuser.tinyint AS convert_fuel,
  1::etuser.tinyint AS recalc_point, '0'::text AS "MAP_POINT_TYPE_ID_EXTERNAL"
  FROM etuser.car_data d JOIN etuser.car c ON c.id = d.id_car LEFT JOIN etuser.driver dr ON dr.id = d.id_driver
  LEFT JOIN etuser.driver co ON co.id = d.id_codriver LEFT JOIN etuser.trailer t ON t.id = d.id_trailer
  LEFT JOIN etuser.mj m ON m.id = c.id_mj
  LEFT JOIN LATERAL etuser.car_group(c.id) g ON true;

CREATE FUNCTION etuser.cardata_getactualstatus(icar int, id_lang int DEFAULT 0) RETURNS SETOF etuser.car_sample
LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.car_sample s WHERE s.id_car = icar ORDER BY s.sample_time DESC LIMIT 1 $$;
-- Every car's last sample (CarStatuses; every car is every user's, flag: nothing to choose here)
CREATE FUNCTION etuser.cardata_getactualstatus(id_lang int, id_user int, flag int) RETURNS SETOF etuser.car_sample
LANGUAGE sql STABLE AS $$
  SELECT DISTINCT ON (s.id_car) * FROM etuser.car_sample s ORDER BY s.id_car, s.sample_time DESC, s.id DESC $$;
-- The car's last sample at or before date_previous (CarStatuses of an earlier time)
CREATE FUNCTION etuser.cardata_getpreviousstatus(id_car int, id_user int, date_previous timestamp, id_lang int DEFAULT 0)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.car_sample s WHERE s.id_car = cardata_getpreviousstatus.id_car AND s.sample_time <= date_previous
  ORDER BY s.sample_time DESC, s.id DESC LIMIT 1 $$;
CREATE FUNCTION etuser.cardata_gethistoryrecord(id int, id_lang int DEFAULT 0) RETURNS SETOF etuser.car_sample
LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.car_sample s WHERE s.id = cardata_gethistoryrecord.id $$;
-- The car's last sample at or before date
CREATE FUNCTION etuser.cardata_getprevrecord(id_car int, date timestamp, language int DEFAULT 0) RETURNS SETOF etuser.car_sample
LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.car_sample s WHERE s.id_car = cardata_getprevrecord.id_car AND s.sample_time <= cardata_getprevrecord."date"
  ORDER BY s.sample_time DESC LIMIT 1 $$;
-- date_from, date_to: OLE Automation dates (UTC)
CREATE FUNCTION etuser.cardata_gethistory(id_car int, date_from float8, date_to float8, step int DEFAULT 0, flags int DEFAULT 0,
  id_lang int DEFAULT 0) RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.car_sample s WHERE s.id_car = cardata_gethistory.id_car
    AND etuser.oadate(s.sample_time) BETWEEN date_from AND date_to ORDER BY s.sample_time $$;

-- The car's last sample in short, with its driver and codriver
CREATE OR REPLACE FUNCTION etuser.cardata_getactualstatusmini(id_car int)
RETURNS TABLE (id_car int, spz text, nazev text, sk_nazev text, loc_country_code text, locality text, sample_time timestamp,
  speed etuser.tinyint, speed_can etuser.tinyint, bin_in int, id_driver int, driver text, id_codriver int, codriver text)
LANGUAGE sql STABLE AS $$
  SELECT s.id_car, s.spz, s.nazev, s.sk_nazev, s.loc_country_code, s.locality, s.sample_time, s.speed, s.speed_can,
    s.bin_in, s.id_driver, s.driver_name, s.id_codriver, s.codriver_name
  FROM etuser.car_sample s WHERE s.id_car = cardata_getactualstatusmini.id_car
  ORDER BY s.sample_time DESC, s.id DESC LIMIT 1 $$;

-- The car's first sample after date
CREATE OR REPLACE FUNCTION etuser.cardata_getnextrecord(id_car int, "date" timestamp, language int DEFAULT 0)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.car_sample s
  WHERE s.id_car = cardata_getnextrecord.id_car AND s.sample_time > cardata_getnextrecord."date"
  ORDER BY s.sample_time, s.id LIMIT 1 $$;

-- The samples of every car the driver drove or codrove; date_from, date_to: OLE Automation dates
CREATE OR REPLACE FUNCTION etuser.cardata_gethistorybydriver(id_driver int, date_from float8, date_to float8,
  language int) RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.car_sample s
  WHERE (s.id_driver = cardata_gethistorybydriver.id_driver OR s.id_codriver = cardata_gethistorybydriver.id_driver)
    AND s.sample_time BETWEEN etuser.from_oadate(date_from) AND etuser.from_oadate(date_to) ORDER BY s.sample_time, s.id $$;

-- The history of one LoadType but All (History.ReadData: CarData_History<LoadType> of a car,
-- CarData_HistoryDriver<LoadType> of the cars a driver drove or codrove): the samples of the span, each LoadType's
-- reader taking its columns of them
CREATE OR REPLACE FUNCTION etuser.cardata_historyspan(id_car int, id_driver int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.car_sample s
  WHERE (cardata_historyspan.id_car IS NULL OR s.id_car = cardata_historyspan.id_car)
    AND (cardata_historyspan.id_driver IS NULL OR cardata_historyspan.id_driver IN (s.id_driver, s.id_codriver))
    AND s.sample_time BETWEEN cardata_historyspan.date_from AND cardata_historyspan.date_to ORDER BY s.sample_time, s.id $$;
CREATE OR REPLACE FUNCTION etuser.cardata_historydriveq(id_car int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$ SELECT * FROM etuser.cardata_historyspan(id_car, NULL, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.cardata_historyscore(id_car int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$ SELECT * FROM etuser.cardata_historyspan(id_car, NULL, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.cardata_historyfuel(id_car int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$ SELECT * FROM etuser.cardata_historyspan(id_car, NULL, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.cardata_historyfuelentries(id_car int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$ SELECT * FROM etuser.cardata_historyspan(id_car, NULL, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.cardata_historydriverdriveq(id_driver int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$ SELECT * FROM etuser.cardata_historyspan(NULL, id_driver, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.cardata_historydriverscore(id_driver int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$ SELECT * FROM etuser.cardata_historyspan(NULL, id_driver, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.cardata_historydriverfuel(id_driver int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$ SELECT * FROM etuser.cardata_historyspan(NULL, id_driver, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.cardata_historydriverfuelentries(id_driver int, date_from timestamp, date_to timestamp)
RETURNS SETOF etuser.car_sample LANGUAGE sql STABLE AS $$ SELECT * FROM etuser.cardata_historyspan(NULL, id_driver, date_from, date_to) $$;

-- Border crossings: the samples whose country differs from the car's sample before (samples without a country left out)
CREATE OR REPLACE FUNCTION etuser.cardata_gethistorybordercross(id_car int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, sample_time timestamp, country_code text, locality text, distance bigint) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.sample_time, c.loc_country_code, c.locality, c.distance
  FROM (SELECT s.*, lag(s.loc_country_code) OVER (ORDER BY s.sample_time, s.id) AS prev FROM etuser.car_sample s
    WHERE s.id_car = cardata_gethistorybordercross.id_car AND s.loc_country_code <> '') c
  WHERE c.prev <> c.loc_country_code
    AND c.sample_time BETWEEN cardata_gethistorybordercross.date_from AND cardata_gethistorybordercross.date_to
  ORDER BY c.sample_time, c.id $$;

-- Runs: each car's samples in spans of driving (type 1, speed above 0) or standing (type 2) with one driver and
-- codriver; a span ends where the next begins (the last at the car's last sample). id: the span's first sample.
CREATE OR REPLACE VIEW etuser.car_run AS
  SELECT r.id, r.id_car, r.id_driver, r.id_codriver, r.id_trailer, CASE WHEN r.speed > 0 THEN 1 ELSE 2 END AS type,
    r.sample_time AS date_from,
    coalesce(lead(r.sample_time) OVER (PARTITION BY r.id_car ORDER BY r.sample_time, r.id), r.last_time) AS date_to,
    r.speed, r.bin_in, r.distance, r.consumption, r.loc_country_code, r.locality
  FROM (SELECT d.*, max(d.sample_time) OVER (PARTITION BY d.id_car) AS last_time,
      lag(d.speed > 0) OVER w AS moving_prev, lag(d.id_driver) OVER w AS driver_prev,
      lag(d.id_codriver) OVER w AS codriver_prev
    FROM etuser.car_data d WINDOW w AS (PARTITION BY d.id_car ORDER BY d.sample_time, d.id)) r
  WHERE r.moving_prev IS NULL OR r.moving_prev <> (r.speed > 0) OR r.driver_prev <> r.id_driver
    OR r.codriver_prev <> r.id_codriver;

-- Where the car set off or stopped: the first sample of each run in the span
CREATE OR REPLACE FUNCTION etuser.cardata_gethistoryrunstop(id_car int, date_from timestamp, date_to timestamp)
RETURNS TABLE (sample_time timestamp, id_driver int, id_codriver int, bin_in int, loc_point_id int, distance bigint,
  speed float8) LANGUAGE sql STABLE AS $$
  SELECT r.date_from, r.id_driver, r.id_codriver, r.bin_in, -1, r.distance, r.speed FROM etuser.car_run r
  WHERE r.id_car = cardata_gethistoryrunstop.id_car
    AND r.date_from BETWEEN cardata_gethistoryrunstop.date_from AND cardata_gethistoryrunstop.date_to
  ORDER BY r.date_from, r.id $$;

-- The car's runs that overlap the span ("to" left out: no end); toll_calculate 1: their tolls too ("v1": none, no toll
-- data are kept)
CREATE OR REPLACE FUNCTION etuser.car_getworks(id_car int, "from" timestamp, toll_calculate int,
  "to" timestamp DEFAULT NULL)
RETURNS TABLE (id int, id_driver int, id_codriver int, type etuser.tinyint, date_from timestamp, date_to timestamp,
  toll_info text) LANGUAGE sql STABLE AS $$
  SELECT r.id, r.id_driver, r.id_codriver, r.type::etuser.tinyint, r.date_from, r.date_to,
    CASE WHEN car_getworks.toll_calculate = 1 THEN 'v1' END
  FROM etuser.car_run r WHERE r.id_car = car_getworks.id_car AND r.date_to > car_getworks."from"
    AND r.date_from < coalesce(car_getworks."to", 'infinity')
  ORDER BY r.date_from, r.id $$;

-- The driver's runs on any car, flag 1 as the driver, 2 as the codriver
CREATE OR REPLACE FUNCTION etuser.driver_getworks(id_driver int, "from" timestamp, "to" timestamp DEFAULT NULL)
RETURNS TABLE (id int, id_car int, flag etuser.tinyint, type etuser.tinyint, date_from timestamp, date_to timestamp,
  car_name text, car_spz text) LANGUAGE sql STABLE AS $$
  SELECT r.id, r.id_car, CASE WHEN r.id_driver = driver_getworks.id_driver THEN 1 ELSE 2 END::etuser.tinyint,
    r.type::etuser.tinyint, r.date_from, r.date_to, c.nazev, c.spz
  FROM etuser.car_run r JOIN etuser.car c ON c.id = r.id_car
  WHERE (r.id_driver = driver_getworks.id_driver OR r.id_codriver = driver_getworks.id_driver)
    AND r.date_to > driver_getworks."from" AND r.date_from < coalesce(driver_getworks."to", 'infinity')
  ORDER BY r.date_from, r.id $$;

-- The logbook: the car's runs with where each began (odometer in km, flow meter in litres) and who drove
-- (drivers, codrivers, alldrivers: 'v1.0|id|name…'); purpose 10392: not given (nothing sets it)
CREATE OR REPLACE FUNCTION etuser.logbook_get(id_car int, date_from timestamp, date_to timestamp DEFAULT NULL)
RETURNS TABLE (id int, id_car int, ttype int, date_from timestamp, date_to timestamp, location text, distance float8,
  consumption_flow float8, consumption_tank float8, fuel float8, drivers text, codrivers text, alldrivers text,
  trailers text, order_number text, terminal_data text, signals text, purpose int, note text, fuelling text)
LANGUAGE sql STABLE AS $$
  SELECT r.id, r.id_car, r.type, r.date_from, r.date_to,
    concat_ws(', ', nullif(r.loc_country_code, ''), nullif(r.locality, '')), r.distance / 1000.0, r.consumption, 0, 0,
    'v1.0' || coalesce('|' || dr.id || '|' || trim(dr.surname || ' ' || dr.firstname), ''),
    'v1.0' || coalesce('|' || co.id || '|' || trim(co.surname || ' ' || co.firstname), ''),
    'v1.0' || coalesce('|' || dr.id || '|' || trim(dr.surname || ' ' || dr.firstname), '')
      || coalesce('|' || co.id || '|' || trim(co.surname || ' ' || co.firstname), ''),
    coalesce(t.nazev, ''), '', '', '', 10392, '', ''
  FROM etuser.car_run r LEFT JOIN etuser.driver dr ON dr.id = r.id_driver LEFT JOIN etuser.driver co ON co.id = r.id_codriver
    LEFT JOIN etuser.trailer t ON t.id = r.id_trailer
  WHERE r.id_car = logbook_get.id_car AND r.date_to > logbook_get.date_from
    AND r.date_from < coalesce(logbook_get.date_to, 'infinity') ORDER BY r.date_from, r.id $$;

-- Logons: where a car's driver changes (-1: no driver any more), on the cars the driver logged on to in the span
CREATE OR REPLACE FUNCTION etuser.driverdata_get(id_driver int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id_car int, id_driver int, "date" timestamp) LANGUAGE sql STABLE AS $$
  WITH l AS (SELECT x.id_car, x.id_driver, x.sample_time, x.id FROM
      (SELECT d.id, d.id_car, d.id_driver, d.sample_time,
        lag(d.id_driver) OVER (PARTITION BY d.id_car ORDER BY d.sample_time, d.id) AS prev
      FROM etuser.car_data d) x
    WHERE (x.prev IS NULL AND x.id_driver <> -1 OR x.prev <> x.id_driver)
      AND x.sample_time BETWEEN driverdata_get.date_from AND driverdata_get.date_to)
  SELECT l.id_car, l.id_driver, l.sample_time FROM l
  WHERE l.id_car IN (SELECT m.id_car FROM l m WHERE m.id_driver = driverdata_get.id_driver) ORDER BY l.sample_time, l.id $$;

-- Cars whose unit evaluates the driving quality (DriveQ: its DriveQ_SaveInterval parameter is set); every car is
-- every user's here
CREATE OR REPLACE FUNCTION etuser.cardriveq_get(id_user int) RETURNS TABLE (id_car int) LANGUAGE sql STABLE AS $$
  SELECT c.id FROM etuser.car c WHERE EXISTS (SELECT 1 FROM etuser.mj_param p WHERE p.id_mj = c.id_mj
    AND lower(p.name) = 'driveq_saveinterval' AND p.edit_value <> '') ORDER BY c.id $$;

-- Fuel statistics (CarData_AddStatistic), as CStatistics reads them
CREATE OR REPLACE FUNCTION etuser.cardata_getstatistics(id_car int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, id_car int, count int, "date" timestamp,
  jizda_cas int, jizda_vzdalenost int, jizda_palivo real, volnobeh_cas int, volnobeh_vzdalenost int, volnobeh_palivo real,
  volny_dojezd_cas int, volny_dojezd_vzdalenost int, volny_dojezd_palivo real, volny_neutral_cas int,
  volny_neutral_vzdalenost int, volny_neutral_palivo real, usporna_cas int, usporna_vzdalenost int, usporna_palivo real,
  tempomat_cas int, tempomat_vzdalenost int, tempomat_palivo real, omezovac_cas int, omezovac_vzdalenost int,
  omezovac_palivo real, retarder_cas int, retarder_vzdalenost int, retarder_palivo real, pto_cas int, pto_vzdalenost int,
  pto_palivo real, prekroceni_rychl_cas int, prekroceni_rychl_vzdalenost int, prekroceni_rychl_palivo real,
  prekroceni_otacek_cas int, prekroceni_otacek_vzdalenost int, prekroceni_otacek_palivo real, vyssi_prevod_cas int,
  vyssi_prevod_vzdalenost int, vyssi_prevod_palivo real, brzda_cas int, brzda_vzdalenost int, brzda_palivo real,
  motorovka_cas int, motorovka_vzdalenost int, motorovka_palivo real, motor_tah_cas int, motor_tah_vzdalenost int,
  motor_tah_palivo real) LANGUAGE sql STABLE AS $$
  SELECT s.id, s.id_car, s.count, s."date", s.jizda_cas, s.jizda_vzdalenost, s.jizda_palivo, s.volnobeh_cas,
    s.volnobeh_vzdalenost, s.volnobeh_palivo, s.volny_dojezd_cas, s.volny_dojezd_vzdalenost, s.volny_dojezd_palivo,
    s.volny_neutral_cas, s.volny_neutral_vzdalenost, s.volny_neutral_palivo, s.usporna_cas, s.usporna_vzdalenost,
    s.usporna_palivo, s.tempomat_cas, s.tempomat_vzdalenost, s.tempomat_palivo, s.omezovac_cas, s.omezovac_vzdalenost,
    s.omezovac_palivo, s.retarder_cas, s.retarder_vzdalenost, s.retarder_palivo, s.pto_cas, s.pto_vzdalenost,
    s.pto_palivo, s.prekroceni_rychl_cas, s.prekroceni_rychl_vzdalenost, s.prekroceni_rychl_palivo,
    s.prekroceni_otacek_cas, s.prekroceni_otacek_vzdalenost, s.prekroceni_otacek_palivo, s.vyssi_prevod_cas,
    s.vyssi_prevod_vzdalenost, s.vyssi_prevod_palivo, s.brzda_cas, s.brzda_vzdalenost, s.brzda_palivo, s.motorovka_cas,
    s.motorovka_vzdalenost, s.motorovka_palivo, s.motor_tah_cas, s.motor_tah_vzdalenost, s.motor_tah_palivo
  FROM etuser.car_statistic s WHERE s.id_car = cardata_getstatistics.id_car AND s."date" BETWEEN date_from AND date_to
  ORDER BY s."date", s.id $$;

-- Pedal tables (Tab1D_Add)
CREATE OR REPLACE FUNCTION etuser.cardata_gettab1d(id_car int, date_from timestamp, date_to timestamp)
RETURNS TABLE (id int, id_car int, counter int, "date" timestamp, type int, duration int, count int, data text)
LANGUAGE sql STABLE AS $$
  SELECT t.id, t.id_car, t.counter, t."date", t.type, t.duration, t.count, t.data FROM etuser.tab1d t
  WHERE t.id_car = cardata_gettab1d.id_car AND t."date" BETWEEN date_from AND date_to ORDER BY t."date", t.id $$;

-- The tachograph's records of a car (id_driver -1: its first slot, driver_number 1) or of the driver's card in either
-- slot (driver_number 1 or 2) on a car or (id_car -1) on any
CREATE OR REPLACE FUNCTION etuser.tachodata_get(id_car int, id_driver int, date_from timestamp, date_to timestamp)
RETURNS TABLE ("date" timestamp, work_states int, driver_number etuser.tinyint, id_car int) LANGUAGE sql STABLE AS $$
  SELECT t."date", t.work_states, n.n::etuser.tinyint, t.id_car
  FROM etuser.tacho_data t CROSS JOIN LATERAL (VALUES (1, t.driver1), (2, t.driver2)) n (n, card)
  WHERE (tachodata_get.id_car = -1 OR t.id_car = tachodata_get.id_car) AND t."date" BETWEEN date_from AND date_to
    AND (tachodata_get.id_driver = -1 AND n.n = 1 OR n.card <> ''
      AND n.card = (SELECT d.card FROM etuser.driver d WHERE d.id = tachodata_get.id_driver))
  ORDER BY t."date", t.id $$;

-- The terminal's messages; work_code, work_code2: '' (no codebook of the terminal's message types here, TerminalData
-- takes them as not detected); id_history: the car's sample at or before the message (-1: none)
CREATE OR REPLACE FUNCTION etuser.terminaldata_get2(id_car int, date_from timestamp, date_to timestamp, language int)
RETURNS TABLE ("date" timestamp, work_code text, work_code2 text, type etuser.tinyint, sub_type etuser.tinyint,
  id_history int, param_1 text, param_2 text, param_3 text, param_4 text, param_5 text, param_6 text)
LANGUAGE sql STABLE AS $$
  SELECT t."date", '', '', t.type::etuser.tinyint, t.sub_type::etuser.tinyint,
    coalesce((SELECT d.id FROM etuser.car_data d WHERE d.id_car = t.id_car AND d.sample_time <= t."date"
      ORDER BY d.sample_time DESC, d.id DESC LIMIT 1), -1), t.param_1, t.param_2, t.param_3, t.param_4, t.param_5, t.param_6
  FROM etuser.terminal_data t
  WHERE t.id_car = terminaldata_get2.id_car AND t."date" BETWEEN date_from AND date_to ORDER BY t."date", t.id $$;
