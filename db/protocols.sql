-- Protocols (004): the mobile units in the cars, their parameters, the samples the decoders write, the command
-- queue, the SMS archive and GPRS roaming. Times the code passes as OLE Automation dates (days since 1899-12-30)
-- arrive as float8 and are stored as timestamp; BB params give theirs back as OLE dates.
-- (to the millisecond: a double's days are off by microseconds)
CREATE OR REPLACE FUNCTION etuser.from_oadate(d float8) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT timestamp '1899-12-30' + round(d * 86400000) * interval '1 millisecond' $$;
CREATE OR REPLACE FUNCTION etuser.to_oadate(t timestamp) RETURNS float8 LANGUAGE sql IMMUTABLE AS $$
  SELECT coalesce(extract(epoch FROM t - timestamp '1899-12-30') / 86400, 0)::float8 $$;

-- A car carries one unit (id_mj, -1: none) that speaks protocol id_protocol (28, 29, 50, 99); status: OBStatus bits.
ALTER TABLE etuser.car ADD COLUMN IF NOT EXISTS id_mj int NOT NULL DEFAULT -1,
  ADD COLUMN IF NOT EXISTS id_protocol int NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS status int NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS last_comm timestamp;
-- A mobile unit; phone_number is its SIM, by which incoming SMS find the car.
CREATE TABLE IF NOT EXISTS etuser.mj (id serial PRIMARY KEY, nazev text NOT NULL DEFAULT '',
  serial_number text NOT NULL DEFAULT '', ip text NOT NULL DEFAULT '', port int NOT NULL DEFAULT 0,
  phone_number text NOT NULL DEFAULT '', commgroup_name text NOT NULL DEFAULT '', note text NOT NULL DEFAULT '');
-- The units' inputs and outputs (cid BI_01 …) under id_car -1 (unnamed: ' '), and the names a car gives them.
CREATE TABLE IF NOT EXISTS etuser.car_io (id serial PRIMARY KEY, id_car int NOT NULL, id_cis int NOT NULL DEFAULT 0,
  id_signal int NOT NULL DEFAULT 0, cid text NOT NULL, nazev text NOT NULL DEFAULT ' ', UNIQUE (id_car, cid));
INSERT INTO etuser.car_io (id_car, id_cis, id_signal, cid) SELECT -1, n, n, 'BI_0' || n FROM generate_series(1, 8) n
  ON CONFLICT DO NOTHING;
-- A unit's parameters (BB params): the value edited here and the value the unit last reported, by name and index.
CREATE TABLE IF NOT EXISTS etuser.mj_param (id serial PRIMARY KEY, id_mj int NOT NULL, name text NOT NULL,
  type text NOT NULL DEFAULT '', ndx int NOT NULL DEFAULT 0, edit_value text NOT NULL DEFAULT '', edit_time timestamp,
  real_value text NOT NULL DEFAULT '', real_time timestamp);
CREATE UNIQUE INDEX IF NOT EXISTS mj_param_key ON etuser.mj_param (id_mj, lower(name), ndx);
-- A unit's memory and SMS counters as the gateway saw them (BBGPRSParams).
CREATE TABLE IF NOT EXISTS etuser.mj_gprs (id_mj int PRIMARY KEY, config_save_to_mj timestamp, mem_clear timestamp,
  mem_fill int, mem_load timestamp, mem_record_count int, sms_count int, mem_load_last_sample timestamp);
-- What the decoders write besides the cars' samples (etuser.car_data, common.sql), each as its procedure gets it:
-- the tachograph's states and cards, the fuel statistics of fifteen driving modes (named as CStatistics reads them:
-- time s, distance m, amount), the terminal's messages, the pedal tables (Tab1D, read by CTab1DsAll) and the records
-- nothing reads here (card data, version and diagnostics, VIN and plate, Tab2D).
CREATE TABLE IF NOT EXISTS etuser.tacho_data (id serial PRIMARY KEY, id_car int NOT NULL, "date" timestamp NOT NULL,
  data text NOT NULL DEFAULT '', source int, protocol int, type int, work_states int NOT NULL, driver1_states int,
  driver2_states int, tacho_states int, additional_info bigint, driver1 text NOT NULL DEFAULT '',
  driver2 text NOT NULL DEFAULT '', spz text NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS etuser.car_statistic (id serial PRIMARY KEY, id_car int NOT NULL, "date" timestamp NOT NULL,
  count int NOT NULL, spz text NOT NULL DEFAULT '', vin text NOT NULL DEFAULT '', sample_data text NOT NULL DEFAULT '',
  sample_source int,
  jizda_cas int, jizda_vzdalenost int, jizda_palivo int, volnobeh_cas int, volnobeh_vzdalenost int,
  volnobeh_palivo int, volny_dojezd_cas int, volny_dojezd_vzdalenost int, volny_dojezd_palivo int,
  volny_neutral_cas int, volny_neutral_vzdalenost int, volny_neutral_palivo int, usporna_cas int,
  usporna_vzdalenost int, usporna_palivo int, tempomat_cas int, tempomat_vzdalenost int, tempomat_palivo int,
  omezovac_cas int, omezovac_vzdalenost int, omezovac_palivo int, retarder_cas int, retarder_vzdalenost int,
  retarder_palivo int, pto_cas int, pto_vzdalenost int, pto_palivo int, prekroceni_rychl_cas int,
  prekroceni_rychl_vzdalenost int, prekroceni_rychl_palivo int, prekroceni_otacek_cas int,
  prekroceni_otacek_vzdalenost int, prekroceni_otacek_palivo int, vyssi_prevod_cas int, vyssi_prevod_vzdalenost int,
  vyssi_prevod_palivo int, brzda_cas int, brzda_vzdalenost int, brzda_palivo int, motorovka_cas int,
  motorovka_vzdalenost int, motorovka_palivo int, motor_tah_cas int, motor_tah_vzdalenost int, motor_tah_palivo int);
CREATE TABLE IF NOT EXISTS etuser.terminal_data (id serial PRIMARY KEY, id_car int NOT NULL, "date" timestamp NOT NULL,
  id_order_short int, protocol int, type int NOT NULL, sub_type int NOT NULL, param_1 text NOT NULL DEFAULT '',
  param_2 text NOT NULL DEFAULT '', param_3 text NOT NULL DEFAULT '', param_4 text NOT NULL DEFAULT '',
  param_5 text NOT NULL DEFAULT '', param_6 text NOT NULL DEFAULT '', comm_type int, stari_polohy int, wgs_x int, wgs_y int);
-- data: the table's bytes as the text '0x…'
CREATE TABLE IF NOT EXISTS etuser.tab1d (id serial PRIMARY KEY, id_car int NOT NULL, "date" timestamp NOT NULL,
  sample_data text NOT NULL DEFAULT '', sample_source int, type int NOT NULL, counter int NOT NULL, count int NOT NULL,
  data text NOT NULL, duration int NOT NULL);
CREATE TABLE IF NOT EXISTS etuser.tab2d (id serial PRIMARY KEY, id_car int NOT NULL, "date" timestamp NOT NULL,
  sample_data text NOT NULL DEFAULT '', sample_source int, type int, counter int, "columns" int, "rows" int, data text);
CREATE TABLE IF NOT EXISTS etuser.card_data (id serial PRIMARY KEY, id_car int NOT NULL, sample_time timestamp NOT NULL,
  sample_data text NOT NULL DEFAULT '', sample_source int, id_record int, size int, packet int, data bytea);
CREATE TABLE IF NOT EXISTS etuser.car_data_other (id serial PRIMARY KEY, id_car int NOT NULL, sample_time timestamp NOT NULL,
  version1 int, version2 int, car_data text NOT NULL DEFAULT '', error text NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS etuser.car_info (id serial PRIMARY KEY, id_car int NOT NULL, "date" timestamp NOT NULL,
  sample_data text NOT NULL DEFAULT '', sample_source int, vin text NOT NULL DEFAULT '', spz text NOT NULL DEFAULT '');
-- The queue of commands for the units and for ATR (the gateway locks a line and leaves its info).
CREATE TABLE IF NOT EXISTS etuser.comm_commands (id serial PRIMARY KEY, id_car int NOT NULL, cmd_order int NOT NULL DEFAULT 0,
  command_type text NOT NULL, command_data bytea, command_text text NOT NULL DEFAULT '',
  command_label text NOT NULL DEFAULT '', expiration int NOT NULL DEFAULT 0, single int NOT NULL DEFAULT 0,
  denied int NOT NULL DEFAULT 0, phone_number text NOT NULL DEFAULT '', id_user int NOT NULL DEFAULT -1,
  id_master int NOT NULL DEFAULT 0, id_msg int NOT NULL DEFAULT 0, comm_type int NOT NULL DEFAULT 0,
  created timestamp NOT NULL DEFAULT now(), lock_line int NOT NULL DEFAULT 0, info text NOT NULL DEFAULT '');
-- Binary command SMS waiting for the unit's answer (sms_ident: the SMS number as '0x..').
CREATE TABLE IF NOT EXISTS etuser.prikazy (id serial PRIMARY KEY, id_car int NOT NULL, id_user int NOT NULL,
  cas_udalosti timestamp, cas_expirace timestamp, typ text NOT NULL DEFAULT '', popis text NOT NULL DEFAULT '',
  sms_ident text NOT NULL);
CREATE TABLE IF NOT EXISTS etuser.event_log (id serial PRIMARY KEY, event_type text NOT NULL, event_time timestamp,
  event_text text NOT NULL, id_car int NOT NULL, id_operator int, id_sms int, flags int, status int,
  add_to_udalosti int, id_msg int, id_cmd int, id_event int, id_udalost int, time_correction int);
CREATE TABLE IF NOT EXISTS etuser.sms_archive (id serial PRIMARY KEY, smer text NOT NULL, cas_odeslani timestamp,
  odesilatel text NOT NULL DEFAULT '', adresat text NOT NULL DEFAULT '', sms_text text NOT NULL DEFAULT '',
  sms_data bytea, sms_id text NOT NULL DEFAULT '', status int NOT NULL DEFAULT 0, id_car int NOT NULL);
-- GPRS roaming: the countries (by mobile country code) and whether the EU zone allows roaming there; a unit's
-- deviations from that default.
CREATE TABLE IF NOT EXISTS etuser.gprs_country (country_code int PRIMARY KEY, name text NOT NULL,
  roaming_default int NOT NULL);
INSERT INTO etuser.gprs_country VALUES (230, 'Česká republika', 1), (231, 'Slovensko', 1), (232, 'Rakousko', 1),
  (262, 'Německo', 1), (260, 'Polsko', 1), (216, 'Maďarsko', 1), (208, 'Francie', 1), (222, 'Itálie', 1),
  (228, 'Švýcarsko', 0), (255, 'Ukrajina', 0), (250, 'Rusko', 0) ON CONFLICT DO NOTHING;
CREATE TABLE IF NOT EXISTS etuser.mj_roaming (id_mj int NOT NULL, country_code int NOT NULL, roaming_user int NOT NULL,
  PRIMARY KEY (id_mj, country_code));

-- Cars and units
CREATE OR REPLACE FUNCTION etuser.car_getinfo(id_user int DEFAULT NULL, id int DEFAULT NULL)
RETURNS TABLE (id int, id_sped int, id_mj int, id_protocol int, id_settings_group int, id_settings_group2 int, nazev text,
  spz text, model text, brand text, sk_nazev text, home_country text, id_blok int, id_model int, fuel_source etuser.tinyint,
  distance_method etuser.tinyint, fuel_source_analog text, mj_nazev text, sim_tel text, car_note text,
  settings_group_name text, settings_group_name2 text, lorlalor_centre text, car_phone text) LANGUAGE sql STABLE AS $$
  SELECT c.id, -1, c.id_mj, c.id_protocol, -1, -1, c.nazev, c.spz, '', '', coalesce(g.name, ''), '', 0, 0, 0::etuser.tinyint,
    0::etuser.tinyint, '', coalesce(m.nazev, ''), coalesce(m.phone_number, ''), '', '', '', '', c.car_phone
  FROM etuser.car c LEFT JOIN etuser.mj m ON m.id = c.id_mj LEFT JOIN LATERAL etuser.car_group(c.id) g ON true
  WHERE car_getinfo.id IS NULL OR c.id = car_getinfo.id ORDER BY c.spz $$;
CREATE OR REPLACE FUNCTION etuser.car_phone2id(phone text)
RETURNS TABLE (id_car int, id_mj int, id_protocol int) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.id_mj, c.id_protocol FROM etuser.car c JOIN etuser.mj m ON m.id = c.id_mj
  WHERE m.phone_number = car_phone2id.phone $$;
CREATE OR REPLACE FUNCTION etuser.bb_getinfo(id_mj int)
RETURNS TABLE (name text, serial_number text, ip text, port int, phone_number text, commgroup_name text, note text,
  id_car int, car_name text) LANGUAGE sql STABLE AS $$
  SELECT m.nazev, m.serial_number, m.ip, m.port, m.phone_number, m.commgroup_name, m.note, coalesce(c.id, -1),
    coalesce(c.nazev, '')
  FROM etuser.mj m LEFT JOIN etuser.car c ON c.id_mj = m.id WHERE m.id = bb_getinfo.id_mj $$;
CREATE OR REPLACE FUNCTION etuser.car_getio(id_car int, id_lang int DEFAULT NULL)
RETURNS TABLE (id int, id_cis int, id_signal int, cid text, nazev text) LANGUAGE sql STABLE AS $$
  SELECT i.id, i.id_cis, i.id_signal, i.cid, coalesce(c.nazev, i.nazev) FROM etuser.car_io i
  LEFT JOIN etuser.car_io c ON c.id_car = car_getio.id_car AND c.cid = i.cid WHERE i.id_car = -1 ORDER BY i.cid $$;
CREATE OR REPLACE FUNCTION etuser.car_setcomm(car_id int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.car SET last_comm = now() WHERE id = car_id $$;
CREATE OR REPLACE FUNCTION etuser.car_setstatus(id_car int, mask int, "set" int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.car SET status = CASE WHEN car_setstatus."set" <> 0 THEN status | mask ELSE status & ~mask END
  WHERE id = car_setstatus.id_car $$;
-- CAR_STATUS_WAITING (2) while a command SMS waits for its answer.
CREATE OR REPLACE FUNCTION etuser.car_handlestatus(car_id int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.car c SET status = CASE WHEN EXISTS (SELECT 1 FROM etuser.prikazy p WHERE p.id_car = c.id)
    THEN c.status | 2 ELSE c.status & ~2 END WHERE c.id = car_id $$;

-- BB params
CREATE OR REPLACE FUNCTION etuser.bb_getmjparams(id int DEFAULT NULL, id_mj int DEFAULT NULL, id_car int DEFAULT NULL,
  name text DEFAULT NULL)
RETURNS TABLE (id int, id_mj int, id_car int, name text, type text, ndx int, edit_value text, edit_time float8,
  real_value text, real_time float8) LANGUAGE sql STABLE AS $$
  SELECT p.id, p.id_mj, coalesce(c.id, -1), p.name, p.type, p.ndx, p.edit_value, etuser.to_oadate(p.edit_time),
    p.real_value, etuser.to_oadate(p.real_time)
  FROM etuser.mj_param p LEFT JOIN etuser.car c ON c.id_mj = p.id_mj
  WHERE (bb_getmjparams.id IS NULL OR p.id = bb_getmjparams.id)
    AND (bb_getmjparams.id_mj IS NULL OR p.id_mj = bb_getmjparams.id_mj)
    AND (bb_getmjparams.id_car IS NULL OR c.id = bb_getmjparams.id_car)
    AND (bb_getmjparams.name IS NULL OR lower(p.name) = lower(bb_getmjparams.name))
  ORDER BY p.type, p.name, p.ndx $$;
-- id_car left out: every car's (CarMJParamsCollection)
CREATE OR REPLACE FUNCTION etuser.car_getmjparams(id_car int DEFAULT NULL, name text DEFAULT NULL)
RETURNS TABLE (id int, id_mj int, id_car int, name text, type text, ndx int, edit_value text, edit_time float8,
  real_value text, real_time float8) LANGUAGE sql STABLE AS $$
  SELECT * FROM etuser.bb_getmjparams(id_car => car_getmjparams.id_car, name => car_getmjparams.name) $$;
-- The edit time is now when the edited value changes (the time passed is the one loaded with the old value); a
-- reported time not given is now when its value changes (a new empty reported value has none); else they stay.
CREATE OR REPLACE FUNCTION etuser.bb_setmjparams(id_mj int, name text, type text, ndx int, edit_value text,
  real_value text, edit_time timestamp DEFAULT NULL, real_time timestamp DEFAULT NULL) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.mj_param AS p (id_mj, name, type, ndx, edit_value, edit_time, real_value, real_time)
  VALUES (id_mj, name, type, ndx, edit_value, coalesce(edit_time, now()), real_value,
    coalesce(real_time, CASE WHEN real_value <> '' THEN now() END))
  ON CONFLICT (id_mj, lower(name), ndx) DO UPDATE SET type = excluded.type,
    edit_time = CASE WHEN p.edit_value = excluded.edit_value THEN coalesce(bb_setmjparams.edit_time, p.edit_time) ELSE now() END,
    real_time = coalesce(bb_setmjparams.real_time, CASE WHEN p.real_value = excluded.real_value THEN p.real_time ELSE now() END),
    edit_value = excluded.edit_value, real_value = excluded.real_value $$;
CREATE OR REPLACE FUNCTION etuser.bb_deletemjparams(id_mj int, name text, ndx int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.mj_param p WHERE p.id_mj = bb_deletemjparams.id_mj AND lower(p.name) = lower(bb_deletemjparams.name)
    AND p.ndx = bb_deletemjparams.ndx $$;
CREATE OR REPLACE FUNCTION etuser.mjparam_delete(id_mj int, type text) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.mj_param p WHERE p.id_mj = mjparam_delete.id_mj AND p.type = mjparam_delete.type $$;
-- COMM_PROTOCOL: the unit's protocol name and number; MEM_LOAD_LAST_SAMPLE: the last sample read, as an OLE date.
CREATE OR REPLACE FUNCTION etuser.bb_gprskaload(id_mj int, name text)
RETURNS TABLE (protocol_number int, protocol text, memloadlastsample text) LANGUAGE sql STABLE AS $$
  SELECT coalesce(substring(p.edit_value FROM '[0-9]+')::int, 0), coalesce(p.edit_value, ''),
    etuser.to_oadate(g.mem_load_last_sample)::text
  FROM (SELECT 1) one
  LEFT JOIN etuser.mj_param p ON p.id_mj = bb_gprskaload.id_mj AND upper(p.name) = 'COMM_PROTOCOL' AND p.ndx = 0
  LEFT JOIN etuser.mj_gprs g ON g.id_mj = bb_gprskaload.id_mj $$;
-- The time the unit confirmed its configuration is also its parameter CONFIG_SAVED_TO_MJ (reported time), which
-- the unit dialogs read.
CREATE OR REPLACE FUNCTION etuser.bb_gprskasave(id_mj int, config_save_to_mj timestamp DEFAULT NULL,
  mem_clear timestamp DEFAULT NULL, mem_fill int DEFAULT NULL, mem_load timestamp DEFAULT NULL,
  mem_record_count int DEFAULT NULL, sms_count int DEFAULT NULL, mem_load_last_sample timestamp DEFAULT NULL)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.mj_gprs AS g VALUES (id_mj, config_save_to_mj, mem_clear, mem_fill, mem_load, mem_record_count,
    sms_count, mem_load_last_sample)
  ON CONFLICT (id_mj) DO UPDATE SET config_save_to_mj = coalesce(excluded.config_save_to_mj, g.config_save_to_mj),
    mem_clear = coalesce(excluded.mem_clear, g.mem_clear), mem_fill = coalesce(excluded.mem_fill, g.mem_fill),
    mem_load = coalesce(excluded.mem_load, g.mem_load),
    mem_record_count = coalesce(excluded.mem_record_count, g.mem_record_count),
    sms_count = coalesce(excluded.sms_count, g.sms_count),
    mem_load_last_sample = coalesce(excluded.mem_load_last_sample, g.mem_load_last_sample);
  INSERT INTO etuser.mj_param AS p (id_mj, name, type, ndx, real_time)
  SELECT bb_gprskasave.id_mj, 'CONFIG_SAVED_TO_MJ', 'MJ', 0, bb_gprskasave.config_save_to_mj
  WHERE bb_gprskasave.config_save_to_mj IS NOT NULL
  ON CONFLICT (id_mj, lower(name), ndx) DO UPDATE SET real_time = excluded.real_time $$;

-- Samples
CREATE OR REPLACE FUNCTION etuser.tachodata_add(id_car int, "date" float8, data text, source int, protocol int, "type" int,
  work_states int, driver1_states int, driver2_states int, tacho_states int, additional_info bigint, driver1 text,
  driver2 text, spz text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.tacho_data (id_car, "date", data, source, protocol, type, work_states, driver1_states, driver2_states,
    tacho_states, additional_info, driver1, driver2, spz)
  VALUES (id_car, etuser.from_oadate("date"), data, source, protocol, "type", work_states, driver1_states, driver2_states,
    tacho_states, additional_info, driver1, driver2, spz) $$;
-- A position and what the unit measured, as a sample of the car (etuser.car_data): tacho counts 10 m and the flow
-- meter half litres (the history takes tacho·10 = 0xFFFFFFFF·10 and flowmeter/2 = 0xFFFFFFFF/2 for "not measured").
-- The driver is the unit's (cid_driver), else the holder of the card in the tachograph's first slot as the car's
-- last tachograph record before the sample has it; the codriver the second slot's.
CREATE OR REPLACE FUNCTION etuser.cardata_add(sample_source int, sample_protocol text, sample_data text,
  sample_send float8, sample_saved float8, sample_time float8, id_car int, id_blackbox int, status bigint, wgs_x float8,
  wgs_y float8, jtsk_x float8, jtsk_y float8, gps_valid int, gps_time float8, bin_in int, bin_out int, ana_in_1 int,
  ana_in_2 int, ana_in_3 int, ana_in_4 int, power_main int, power_bak int, speed int, elevation int, tacho bigint,
  flowmeter bigint, revolutions int, weight int, service int, temperature int, engine_run int, sensors int,
  flag_items bigint, flag_hwd int, azimuth int, speed_can int, engine_status int, accelerator bigint, engine_load int,
  transmission int, pto_time bigint, critical_braking int, braking_count int, engine_temperature int, adblue int,
  flag_items_hi int, speed_change_counter int, accelerator_counter int, motootacky bigint, cooling_temperature int,
  fuel_temperature int, oil_temperature int, outside_temperature int, outside_pressure int, battery_can int,
  brake_pads bigint, engine_brake_counter int, cid_trailer int DEFAULT NULL, cid_driver int DEFAULT NULL)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.car_data (id_car, sample_time, sample_send, sample_saved, status, wgs_x, wgs_y, gps_valid, gps_time,
    bin_in, bin_out, ana_in_1, ana_in_2, ana_in_3, ana_in_4, power_main, power_bak, speed, elevation, distance,
    consumption, revolutions, weight, temperature, azimuth, speed_can, engine_status, accelerator, engine_load,
    transmission, pto_time, critical_braking, braking_count, engine_temperature, adblue, speed_change_counter,
    accelerator_counter, motootacky, cooling_temperature, fuel_temperature, oil_temperature, outside_temperature,
    outside_pressure, battery_can, brake_pads, engine_brake_counter, id_trailer, id_driver, id_codriver)
  SELECT cardata_add.id_car, etuser.from_oadate(cardata_add.sample_time), etuser.from_oadate(sample_send),
    etuser.from_oadate(sample_saved), status, wgs_x, wgs_y, gps_valid, etuser.from_oadate(gps_time), bin_in, bin_out,
    ana_in_1, ana_in_2, ana_in_3, ana_in_4, power_main, power_bak, speed, elevation, tacho * 10, flowmeter / 2.0,
    revolutions, weight, temperature, azimuth, speed_can, engine_status, accelerator, engine_load, transmission, pto_time,
    critical_braking, braking_count, engine_temperature, adblue, speed_change_counter, accelerator_counter, motootacky,
    cooling_temperature, fuel_temperature, oil_temperature, outside_temperature, outside_pressure, battery_can,
    brake_pads, engine_brake_counter, coalesce(cid_trailer, -1), coalesce(cid_driver, tc.d1, -1), coalesce(tc.d2, -1)
  FROM (SELECT 1) one LEFT JOIN LATERAL (
    SELECT (SELECT max(dr.id) FROM etuser.driver dr WHERE dr.card = t.driver1 AND dr.card <> '') AS d1,
      (SELECT max(dr.id) FROM etuser.driver dr WHERE dr.card = t.driver2 AND dr.card <> '') AS d2
    FROM etuser.tacho_data t WHERE t.id_car = cardata_add.id_car AND t."date" <= etuser.from_oadate(cardata_add.sample_time)
    ORDER BY t."date" DESC, t.id DESC LIMIT 1) tc ON true $$;
-- Fuel statistics: time, distance and amount of fifteen driving modes.
CREATE OR REPLACE FUNCTION etuser.cardata_addstatistic(id_car int, sample_time float8, count int, spz text, vin text,
  jizda_cas int, jizda_vzdalenost int, jizda_palivo int, volnobeh_cas int, volnobeh_vzdalenost int,
  volnobeh_palivo int, usporna_cas int, usporna_vzdalenost int, usporna_palivo int, volny_dojezd_cas int,
  volny_dojezd_vzdalenost int, volny_dojezd_palivo int, volny_neutral_cas int, volny_neutral_vzdalenost int,
  volny_neutral_palivo int, tempomat_cas int, tempomat_vzdalenost int, tempomat_palivo int, omezovac_cas int,
  omezovac_vzdalenost int, omezovac_palivo int, retarder_cas int, retarder_vzdalenost int, retarder_palivo int,
  pto_cas int, pto_vzdalenost int, pto_palivo int, prekroceni_rychlosti_cas int, prekroceni_rychlosti_vzdalenost int,
  prekroceni_rychlosti_palivo int, prekroceni_otacek_cas int, prekroceni_otacek_vzdalenost int,
  prekroceni_otacek_palivo int, vyssi_prevod_cas int, vyssi_prevod_vzdalenost int, vyssi_prevod_palivo int,
  brzda_cas int, brzda_vzdalenost int, brzda_palivo int, motorovka_cas int, motorovka_vzdalenost int,
  motorovka_palivo int, motor_tah_cas int, motor_tah_vzdalenost int, motor_tah_palivo int,
  sample_data text, sample_source int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.car_statistic (id_car, "date", count, spz, vin, sample_data, sample_source,
    jizda_cas, jizda_vzdalenost, jizda_palivo, volnobeh_cas, volnobeh_vzdalenost, volnobeh_palivo, usporna_cas,
    usporna_vzdalenost, usporna_palivo, volny_dojezd_cas, volny_dojezd_vzdalenost, volny_dojezd_palivo,
    volny_neutral_cas, volny_neutral_vzdalenost, volny_neutral_palivo, tempomat_cas, tempomat_vzdalenost,
    tempomat_palivo, omezovac_cas, omezovac_vzdalenost, omezovac_palivo, retarder_cas, retarder_vzdalenost,
    retarder_palivo, pto_cas, pto_vzdalenost, pto_palivo, prekroceni_rychl_cas, prekroceni_rychl_vzdalenost,
    prekroceni_rychl_palivo, prekroceni_otacek_cas, prekroceni_otacek_vzdalenost, prekroceni_otacek_palivo,
    vyssi_prevod_cas, vyssi_prevod_vzdalenost, vyssi_prevod_palivo, brzda_cas, brzda_vzdalenost, brzda_palivo,
    motorovka_cas, motorovka_vzdalenost, motorovka_palivo, motor_tah_cas, motor_tah_vzdalenost, motor_tah_palivo)
  VALUES (id_car, etuser.from_oadate(sample_time), count, spz, vin, sample_data, sample_source,
    jizda_cas, jizda_vzdalenost, jizda_palivo, volnobeh_cas, volnobeh_vzdalenost, volnobeh_palivo, usporna_cas,
    usporna_vzdalenost, usporna_palivo, volny_dojezd_cas, volny_dojezd_vzdalenost, volny_dojezd_palivo,
    volny_neutral_cas, volny_neutral_vzdalenost, volny_neutral_palivo, tempomat_cas, tempomat_vzdalenost,
    tempomat_palivo, omezovac_cas, omezovac_vzdalenost, omezovac_palivo, retarder_cas, retarder_vzdalenost,
    retarder_palivo, pto_cas, pto_vzdalenost, pto_palivo, prekroceni_rychlosti_cas, prekroceni_rychlosti_vzdalenost,
    prekroceni_rychlosti_palivo, prekroceni_otacek_cas, prekroceni_otacek_vzdalenost, prekroceni_otacek_palivo,
    vyssi_prevod_cas, vyssi_prevod_vzdalenost, vyssi_prevod_palivo, brzda_cas, brzda_vzdalenost, brzda_palivo,
    motorovka_cas, motorovka_vzdalenost, motorovka_palivo, motor_tah_cas, motor_tah_vzdalenost, motor_tah_palivo) $$;
CREATE OR REPLACE FUNCTION etuser.carddata_add(id_car int, sample_time float8, sample_data text, sample_source int,
  id int, size int, packet int, data bytea) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.card_data (id_car, sample_time, sample_data, sample_source, id_record, size, packet, data)
  VALUES (id_car, etuser.from_oadate(sample_time), sample_data, sample_source, id, size, packet, data) $$;
CREATE OR REPLACE FUNCTION etuser.cardata_addother(version1 int, version2 int, sample_time float8, car_id int,
  car_data text, error text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.car_data_other (id_car, sample_time, version1, version2, car_data, error)
  VALUES (car_id, etuser.from_oadate(sample_time), version1, version2, car_data, error) $$;
CREATE OR REPLACE FUNCTION etuser.terminaldata_add(sample_time float8, id_car int, id_order_short int, protocol int,
  id_msg_type int, id_msg_subtype int, param_1 text, param_2 text, param_3 text, param_4 text, param_5 text,
  param_6 text, comm_type int, stari_polohy int, wgs_x int, wgs_y int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.terminal_data (id_car, "date", id_order_short, protocol, type, sub_type, param_1, param_2, param_3,
    param_4, param_5, param_6, comm_type, stari_polohy, wgs_x, wgs_y)
  VALUES (id_car, etuser.from_oadate(sample_time), id_order_short, protocol, id_msg_type, id_msg_subtype, param_1, param_2,
    param_3, param_4, param_5, param_6, comm_type, stari_polohy, wgs_x, wgs_y) $$;
CREATE OR REPLACE FUNCTION etuser.carinfo_add(id_car int, "date" timestamp, sample_data text, sample_source int,
  vin text, spz text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.car_info (id_car, "date", sample_data, sample_source, vin, spz)
  VALUES (id_car, "date", sample_data, sample_source, vin, spz) $$;
CREATE OR REPLACE FUNCTION etuser.tab2d_add(id_car int, "date" timestamp, sample_data text, sample_source int,
  "type" int, counter int, "columns" int, "rows" int, data text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.tab2d (id_car, "date", sample_data, sample_source, type, counter, "columns", "rows", data)
  VALUES (id_car, "date", sample_data, sample_source, "type", counter, "columns", "rows", data) $$;
CREATE OR REPLACE FUNCTION etuser.tab1d_add(id_car int, "date" timestamp, sample_data text, sample_source int,
  "type" int, counter int, count int, data text, duration int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.tab1d (id_car, "date", sample_data, sample_source, type, counter, count, data, duration)
  VALUES (id_car, "date", sample_data, sample_source, "type", counter, count, data, duration) $$;
-- ChinaLite trackers (protocol 50): a position with trip statistics, and a bare position, as samples of the car.
-- latitude, longitude: 1/3600000 degree, positive where bit 1 (latitude) or bit 0 (longitude) of flag is set. The
-- trip's mileage and fuel counters are the tracker's own (units not known here) and are not kept.
CREATE OR REPLACE FUNCTION etuser.chnl_gpsdata_add(id_car int, "date" timestamp, gps_date timestamp, latitude bigint,
  longitude bigint, speed int, direction int, flag int, rpm float8, total_trip_mileage bigint,
  current_trip_mileage bigint, total_fuel bigint, current_fuel int, vstate bigint, jtsk_x float8, jtsk_y float8,
  sample_data text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.car_data (id_car, sample_time, gps_time, wgs_x, wgs_y, speed, azimuth, revolutions)
  VALUES (id_car, "date", gps_date, longitude / 3600000.0 * CASE WHEN flag & 1 <> 0 THEN 1 ELSE -1 END,
    latitude / 3600000.0 * CASE WHEN flag & 2 <> 0 THEN 1 ELSE -1 END, speed, direction, rpm) $$;
CREATE OR REPLACE FUNCTION etuser.chnl_gpsitem_add(id_car int, "date" timestamp, gps_date timestamp, latitude bigint,
  longitude bigint, speed int, direction int, flag int, jtsk_x float8, jtsk_y float8, sample_data text)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.car_data (id_car, sample_time, gps_time, wgs_x, wgs_y, speed, azimuth)
  VALUES (id_car, "date", gps_date, longitude / 3600000.0 * CASE WHEN flag & 1 <> 0 THEN 1 ELSE -1 END,
    latitude / 3600000.0 * CASE WHEN flag & 2 <> 0 THEN 1 ELSE -1 END, speed, direction) $$;

-- Commands
CREATE OR REPLACE FUNCTION etuser.commcommands_add(id_car int, cmd_order int, command_type text, command_data bytea,
  command_text text, command_label text, expiration int, single int, denied int, phone_number text, id_user int,
  id_master int, id_msg int, comm_type int DEFAULT 0) RETURNS int LANGUAGE sql AS $$
  INSERT INTO etuser.comm_commands (id_car, cmd_order, command_type, command_data, command_text, command_label,
    expiration, single, denied, phone_number, id_user, id_master, id_msg, comm_type)
  VALUES (id_car, cmd_order, command_type, command_data, command_text, command_label, expiration, single, denied,
    phone_number, id_user, id_master, id_msg, comm_type) RETURNING id $$;
-- The unit answered the command numbered cmd_order: it leaves the queue.
CREATE OR REPLACE FUNCTION etuser.commcommands_answered(id_car int, cmd_order int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.comm_commands c WHERE c.id_car = commcommands_answered.id_car
    AND c.cmd_order = commcommands_answered.cmd_order $$;
CREATE OR REPLACE FUNCTION etuser.prikazy_add(id_car int, id_user int, cas_udalosti float8, cas_expirace float8,
  typ text, popis text, sms_ident text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.prikazy (id_car, id_user, cas_udalosti, cas_expirace, typ, popis, sms_ident)
  VALUES (id_car, id_user, etuser.from_oadate(cas_udalosti), etuser.from_oadate(cas_expirace), typ, popis, sms_ident) $$;
CREATE OR REPLACE FUNCTION etuser.prikazy_delete(id_car int, sms_ident text) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.prikazy p WHERE p.id_car = prikazy_delete.id_car AND p.sms_ident = prikazy_delete.sms_ident $$;
CREATE OR REPLACE FUNCTION etuser.prikazy_getinfo(id_car int, sms_ident text)
RETURNS TABLE (id_user int) LANGUAGE sql STABLE AS $$
  SELECT p.id_user FROM etuser.prikazy p WHERE p.id_car = prikazy_getinfo.id_car AND p.sms_ident = prikazy_getinfo.sms_ident
  ORDER BY p.id DESC LIMIT 1 $$;
CREATE OR REPLACE FUNCTION etuser.eventlog_add(event_type text, event_time float8, event_text text, id_car int,
  id_operator int, id_sms int, flags int, status int, add_to_udalosti int DEFAULT 0, id_msg int DEFAULT 0,
  id_cmd int DEFAULT 0, id_event int DEFAULT 0, id_udalost int DEFAULT 0, time_correction int DEFAULT 0) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.event_log (event_type, event_time, event_text, id_car, id_operator, id_sms, flags, status,
    add_to_udalosti, id_msg, id_cmd, id_event, id_udalost, time_correction)
  VALUES (event_type, etuser.from_oadate(event_time), event_text, id_car, id_operator, id_sms, flags, status,
    add_to_udalosti, id_msg, id_cmd, id_event, id_udalost, time_correction) $$;

-- SMS archive
CREATE OR REPLACE FUNCTION etuser.sms_addtoarchive(smer text, cas_odeslani float8, odesilatel text, adresat text,
  sms_text text, sms_data bytea, sms_id text, status int, id_car int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.sms_archive (smer, cas_odeslani, odesilatel, adresat, sms_text, sms_data, sms_id, status, id_car)
  VALUES (smer, etuser.from_oadate(cas_odeslani), odesilatel, adresat, sms_text, sms_data, sms_id, status, id_car) $$;
-- A car's archived SMS whose text is like sms, newest first.
CREATE OR REPLACE FUNCTION etuser.sms_getfromarchive(id_car int, sms text)
RETURNS TABLE (sms text, cas_odeslani float8) LANGUAGE sql STABLE AS $$
  SELECT a.sms_text, etuser.to_oadate(a.cas_odeslani) FROM etuser.sms_archive a
  WHERE a.id_car = sms_getfromarchive.id_car AND a.sms_text LIKE sms_getfromarchive.sms ORDER BY a.cas_odeslani DESC $$;

-- GPRS roaming
CREATE OR REPLACE FUNCTION etuser.gprs_getroaming(id_mj int, id_lang int DEFAULT NULL)
RETURNS TABLE (country_code int, country_name text, roaming int, roaming_default int) LANGUAGE sql STABLE AS $$
  SELECT c.country_code, c.name, coalesce(r.roaming_user, c.roaming_default), c.roaming_default
  FROM etuser.gprs_country c LEFT JOIN etuser.mj_roaming r ON r.id_mj = gprs_getroaming.id_mj AND r.country_code = c.country_code
  ORDER BY c.roaming_default DESC, c.name $$;
CREATE OR REPLACE FUNCTION etuser.gprs_getroamingcount(id_mj int) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT count(*)::int FROM etuser.mj_roaming r WHERE r.id_mj = gprs_getroamingcount.id_mj $$;
-- The unit's deviations as its configuration carries them.
CREATE OR REPLACE FUNCTION etuser.gprs_getroamingcfg(id_mj int)
RETURNS TABLE (country_code int, roaming int) LANGUAGE sql STABLE AS $$
  SELECT r.country_code, r.roaming_user FROM etuser.mj_roaming r WHERE r.id_mj = gprs_getroamingcfg.id_mj
  ORDER BY r.country_code $$;
CREATE OR REPLACE FUNCTION etuser.gprs_delete(id_mj int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.mj_roaming r WHERE r.id_mj = gprs_delete.id_mj $$;
CREATE OR REPLACE FUNCTION etuser.gprs_add(id_mj int, country_code int, roaming_user int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.mj_roaming VALUES (id_mj, country_code, roaming_user)
  ON CONFLICT (id_mj, country_code) DO UPDATE SET roaming_user = excluded.roaming_user $$;
