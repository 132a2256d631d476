-- Common's records: the AETR (driving and rest time) state of a car or a driver with its details and messages
-- (CAetr, CAetrDetailes, CAetrMessages, CAetrDataCollection), and the alarms with their cars and signals (CAlarm,
-- CAlarms, CAlarmCar). Times are UTC; durations in seconds.

-- An AETR record: a car's (id_car, id_driver 0) or a driver's (id_driver, id_car 0); actual_work: WorkBasic.Types
CREATE TABLE IF NOT EXISTS etuser.aetr (id serial PRIMARY KEY, id_car int NOT NULL, id_driver int NOT NULL,
  id_last_driver int NOT NULL, id_last_codriver int NOT NULL, remain_run int NOT NULL, remain_run2 int NOT NULL,
  remain_were1 int NOT NULL, remain_were2 int NOT NULL, last_sample timestamp NOT NULL, last_work_begin timestamp NOT NULL,
  last_work_begin2 timestamp NOT NULL, actual_work int NOT NULL, actual_work2 int NOT NULL,
  date_last_repare timestamp NOT NULL DEFAULT '2000-01-01');
-- Its details: det 1 and 2 (driver and codriver: "order" 0 a period of code TerminalData.Types, other orders a
-- CAetrDuration of type "order" with rest type code), det 0 the car's periods (DetaCars)
CREATE TABLE IF NOT EXISTS etuser.aetr_detail (id_aetr int NOT NULL, det int NOT NULL, "order" int NOT NULL, code int NOT NULL,
  date_from timestamp NOT NULL, date_to timestamp NOT NULL);
CREATE INDEX IF NOT EXISTS aetr_detail_aetr ON etuser.aetr_detail (id_aetr, det, date_from);
-- Its messages (det 1, 2): code CAetrMessage.CODES, id_msg the text (etuser.message) that pars ('a|b|…') fill in
CREATE TABLE IF NOT EXISTS etuser.aetr_message (id_aetr int NOT NULL, det int NOT NULL, "order" int NOT NULL, code int NOT NULL,
  id_msg int NOT NULL, date timestamp NOT NULL, pars text NOT NULL DEFAULT '');
CREATE INDEX IF NOT EXISTS aetr_message_aetr ON etuser.aetr_message (id_aetr, det, date);

-- The record of a car, or of a driver when no car is given; none when there is none yet
CREATE OR REPLACE FUNCTION etuser.aetr_get(id_car int DEFAULT NULL, id_driver int DEFAULT NULL)
RETURNS TABLE (id int, id_car int, id_driver int, id_last_driver int, id_last_codriver int, remain_run int, remain_run2 int,
  remain_were1 int, remain_were2 int, last_sample timestamp, last_work_begin timestamp, last_work_begin2 timestamp,
  actual_work int, actual_work2 int, date_last_repare timestamp) LANGUAGE sql STABLE AS $$
  SELECT a.id, a.id_car, a.id_driver, a.id_last_driver, a.id_last_codriver, a.remain_run, a.remain_run2, a.remain_were1,
    a.remain_were2, a.last_sample, a.last_work_begin, a.last_work_begin2, a.actual_work, a.actual_work2, a.date_last_repare
  FROM etuser.aetr a
  WHERE CASE WHEN aetr_get.id_car IS NOT NULL THEN a.id_car = aetr_get.id_car ELSE a.id_driver = aetr_get.id_driver END
  ORDER BY a.id LIMIT 1 $$;
-- Every car's AETR state (its record as aetr_get finds it)
CREATE OR REPLACE FUNCTION etuser.aetr_getdata()
RETURNS TABLE (id_car int, remain_run int, remain_were1 int, last_sample timestamp, last_work_begin timestamp, actual_work int,
  remain_run2 int, remain_were2 int, last_work_begin2 timestamp, actual_work2 int) LANGUAGE sql STABLE AS $$
  SELECT DISTINCT ON (a.id_car) a.id_car, a.remain_run, a.remain_were1, a.last_sample, a.last_work_begin, a.actual_work,
    a.remain_run2, a.remain_were2, a.last_work_begin2, a.actual_work2
  FROM etuser.aetr a JOIN etuser.car c ON c.id = a.id_car ORDER BY a.id_car, a.id $$;
CREATE OR REPLACE FUNCTION etuser.aetr_insert(id_car int, id_driver int, remain_run int, last_sample timestamp, actual_work int,
  last_work_begin timestamp, id_last_driver int, id_last_codriver int, remain_run2 int, actual_work2 int,
  last_work_begin2 timestamp, remain_were1 int, remain_were2 int) RETURNS int LANGUAGE sql AS $$
  INSERT INTO etuser.aetr (id_car, id_driver, remain_run, last_sample, actual_work, last_work_begin, id_last_driver,
    id_last_codriver, remain_run2, actual_work2, last_work_begin2, remain_were1, remain_were2)
  VALUES (id_car, id_driver, remain_run, last_sample, actual_work, last_work_begin, id_last_driver, id_last_codriver,
    remain_run2, actual_work2, last_work_begin2, remain_were1, remain_were2) RETURNING id $$;
CREATE OR REPLACE FUNCTION etuser.aetr_update(id int, id_car int, id_driver int, remain_run int, last_sample timestamp,
  actual_work int, last_work_begin timestamp, id_last_driver int, id_last_codriver int, remain_run2 int, actual_work2 int,
  last_work_begin2 timestamp, remain_were1 int, remain_were2 int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.aetr a SET id_car = aetr_update.id_car, id_driver = aetr_update.id_driver, remain_run = aetr_update.remain_run,
    last_sample = aetr_update.last_sample, actual_work = aetr_update.actual_work, last_work_begin = aetr_update.last_work_begin,
    id_last_driver = aetr_update.id_last_driver, id_last_codriver = aetr_update.id_last_codriver,
    remain_run2 = aetr_update.remain_run2, actual_work2 = aetr_update.actual_work2,
    last_work_begin2 = aetr_update.last_work_begin2, remain_were1 = aetr_update.remain_were1,
    remain_were2 = aetr_update.remain_were2
  WHERE a.id = aetr_update.id $$;
CREATE OR REPLACE FUNCTION etuser.aetr_updatedaterepare(id int, date_last_repare timestamp) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.aetr a SET date_last_repare = aetr_updatedaterepare.date_last_repare WHERE a.id = aetr_updatedaterepare.id $$;

-- Details of det idet, by start; type: 1, the only one called
CREATE OR REPLACE FUNCTION etuser.aetr_getdetailes(id_aetr int, type int, idet int DEFAULT 1)
RETURNS TABLE (id_aetr int, "order" int, code int, date_from timestamp, date_to timestamp) LANGUAGE sql STABLE AS $$
  SELECT d.id_aetr, d."order", d.code, d.date_from, d.date_to FROM etuser.aetr_detail d
  WHERE d.id_aetr = aetr_getdetailes.id_aetr AND d.det = aetr_getdetailes.idet ORDER BY d.date_from, d."order" $$;
CREATE OR REPLACE FUNCTION etuser.aetr_insertdetail(id_aetr int, "order" int, code int, date_from timestamp, date_to timestamp,
  idet int) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.aetr_detail (id_aetr, det, "order", code, date_from, date_to)
  VALUES (id_aetr, idet, "order", code, date_from, date_to) $$;
-- A growing period: the end of the one of that start, order and code
CREATE OR REPLACE FUNCTION etuser.aetr_updatedetail(id_aetr int, date_from timestamp, date_to timestamp, "order" int, code int,
  idet int) RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.aetr_detail d SET date_to = aetr_updatedetail.date_to
  WHERE d.id_aetr = aetr_updatedetail.id_aetr AND d.det = aetr_updatedetail.idet AND d."order" = aetr_updatedetail."order"
    AND d.code = aetr_updatedetail.code AND d.date_from = aetr_updatedetail.date_from $$;
-- The periods (order 0) or the durations (order 1: every order above 0) starting at date_from or later, up to date_to
-- (one before date_from, as the callers pass: no end)
CREATE OR REPLACE FUNCTION etuser.aetr_deletedetailes(id_aetr int, date_from timestamp, date_to timestamp, "order" int DEFAULT 0,
  idet int DEFAULT 1) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.aetr_detail d WHERE d.id_aetr = aetr_deletedetailes.id_aetr AND d.det = aetr_deletedetailes.idet
    AND (d."order" = 0) = (aetr_deletedetailes."order" = 0) AND d.date_from >= aetr_deletedetailes.date_from
    AND (aetr_deletedetailes.date_to < aetr_deletedetailes.date_from OR d.date_from < aetr_deletedetailes.date_to) $$;

-- The car's periods (det 0) from date_from on
CREATE OR REPLACE FUNCTION etuser.aetr_getdetacars(id_aetr int, date_from timestamp)
RETURNS TABLE (id_aetr int, "order" int, code int, date_from timestamp, date_to timestamp) LANGUAGE sql STABLE AS $$
  SELECT d.id_aetr, d."order", d.code, d.date_from, d.date_to FROM etuser.aetr_detail d
  WHERE d.id_aetr = aetr_getdetacars.id_aetr AND d.det = 0 AND d.date_from >= aetr_getdetacars.date_from
  ORDER BY d.date_from, d."order" $$;
CREATE OR REPLACE FUNCTION etuser.aetr_insertdetacar(id_aetr int, "order" int, code int, date_from timestamp, date_to timestamp)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.aetr_detail (id_aetr, det, "order", code, date_from, date_to) VALUES (id_aetr, 0, "order", code, date_from, date_to) $$;
CREATE OR REPLACE FUNCTION etuser.aetr_deletedetacars(id_aetr int, date_from timestamp) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.aetr_detail d WHERE d.id_aetr = aetr_deletedetacars.id_aetr AND d.det = 0
    AND d.date_from >= aetr_deletedetacars.date_from $$;

-- Messages of det idet by date and code, msg: the text in language id_lang ('' when there is none)
CREATE OR REPLACE FUNCTION etuser.aetr_getmessages(id_aetr int, id_lang int, idet int DEFAULT 1)
RETURNS TABLE (id_aetr int, code int, id_msg int, msg text, date timestamp, pars text) LANGUAGE sql STABLE AS $$
  SELECT m.id_aetr, m.code, m.id_msg, coalesce(t.message, ''), m.date, m.pars FROM etuser.aetr_message m
  LEFT JOIN etuser.message t ON t.id = m.id_msg AND t.id_lang = aetr_getmessages.id_lang
  WHERE m.id_aetr = aetr_getmessages.id_aetr AND m.det = aetr_getmessages.idet ORDER BY m.date, m.code $$;
CREATE OR REPLACE FUNCTION etuser.aetr_insertmessage(id_aetr int, "order" int, code int, id_msg int, date timestamp, idet int,
  pars text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.aetr_message (id_aetr, det, "order", code, id_msg, date, pars)
  VALUES (id_aetr, idet, "order", code, id_msg, date, pars) $$;
-- The message of that date and code and all after it (by date, then code)
CREATE OR REPLACE FUNCTION etuser.aetr_deletemessages(id_aetr int, date timestamp, code int, idet int DEFAULT 1)
RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.aetr_message m WHERE m.id_aetr = aetr_deletemessages.id_aetr AND m.det = aetr_deletemessages.idet
    AND (m.date, m.code) >= (aetr_deletemessages.date, aetr_deletemessages.code) $$;

-- Alarms: type CAlarm.TYPE, action CAlarm.ACTION bits, valid from/to (NULL: open), at map point id_point (-1: none)
CREATE TABLE IF NOT EXISTS etuser.alarm (id serial PRIMARY KEY, name text NOT NULL, type etuser.tinyint NOT NULL,
  date_from timestamp, date_to timestamp, id_point int NOT NULL DEFAULT -1, action int NOT NULL DEFAULT 0,
  email text NOT NULL DEFAULT '', phone text NOT NULL DEFAULT '', time_no_card int NOT NULL DEFAULT 0);
-- The cars an alarm watches (active: whether it is raised now) and the signal conditions it checks
CREATE TABLE IF NOT EXISTS etuser.alarm_car (id serial PRIMARY KEY, id_alarm int NOT NULL, id_car int NOT NULL,
  date_history timestamp NOT NULL, active etuser.tinyint NOT NULL DEFAULT 0, date_last_alarm timestamp NOT NULL);
CREATE TABLE IF NOT EXISTS etuser.alarm_signal (id serial PRIMARY KEY, id_alarm int NOT NULL, id_signal int NOT NULL,
  relation etuser.tinyint NOT NULL, value float8 NOT NULL, param_1 text NOT NULL DEFAULT '');

-- name_point: the name of the map point (etuser.map_point, registers.sql; '' without one)
SET check_function_bodies = off; -- db/registers.sql loads later
CREATE OR REPLACE FUNCTION etuser.alarm_get()
RETURNS TABLE (id int, type etuser.tinyint, action int, id_point int, date_from timestamp, date_to timestamp, name text,
  name_point text, email text, phone text, time_no_card int) LANGUAGE sql STABLE AS $$
  SELECT a.id, a.type, a.action, a.id_point, a.date_from, a.date_to, a.name, coalesce(p.name, ''), a.email, a.phone,
    a.time_no_card
  FROM etuser.alarm a LEFT JOIN etuser.map_point p ON p.id = a.id_point ORDER BY a.name, a.id $$;
RESET check_function_bodies;
-- The alarms of that type that watch the car
CREATE OR REPLACE FUNCTION etuser.alarm_getcartype(type int, id_car int)
RETURNS TABLE (id int, type etuser.tinyint, action int, id_point int, date_from timestamp, date_to timestamp, name text,
  name_point text, email text, phone text, time_no_card int) LANGUAGE sql STABLE AS $$
  SELECT a.* FROM etuser.alarm_get() a WHERE a.type = alarm_getcartype.type
    AND EXISTS (SELECT 1 FROM etuser.alarm_car c WHERE c.id_alarm = a.id AND c.id_car = alarm_getcartype.id_car) $$;
-- A new alarm (id_alarm -1) gets an id; the alarm's id is returned
CREATE OR REPLACE FUNCTION etuser.alarm_save(id_alarm int, name text, type int, id_point int, action int, email text,
  phone text, time_no_card int, date_from timestamp DEFAULT NULL, date_to timestamp DEFAULT NULL) RETURNS int
LANGUAGE plpgsql AS $$
BEGIN
  IF id_alarm < 0 THEN
    INSERT INTO etuser.alarm (name, type, date_from, date_to, id_point, action, email, phone, time_no_card)
    VALUES (alarm_save.name, alarm_save.type, alarm_save.date_from, alarm_save.date_to, alarm_save.id_point,
      alarm_save.action, alarm_save.email, alarm_save.phone, alarm_save.time_no_card) RETURNING alarm.id INTO id_alarm;
  ELSE
    UPDATE etuser.alarm a SET name = alarm_save.name, type = alarm_save.type, date_from = alarm_save.date_from,
      date_to = alarm_save.date_to, id_point = alarm_save.id_point, action = alarm_save.action, email = alarm_save.email,
      phone = alarm_save.phone, time_no_card = alarm_save.time_no_card WHERE a.id = alarm_save.id_alarm;
  END IF;
  RETURN id_alarm;
END $$;
CREATE OR REPLACE FUNCTION etuser.alarm_deleteitems(id_alarm int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.alarm_car c WHERE c.id_alarm = alarm_deleteitems.id_alarm;
  DELETE FROM etuser.alarm_signal s WHERE s.id_alarm = alarm_deleteitems.id_alarm $$;

CREATE OR REPLACE FUNCTION etuser.alarm_getcars(id_alarm int)
RETURNS TABLE (id int, id_car int, date_history timestamp, active etuser.tinyint, date_last_alarm timestamp) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.id_car, c.date_history, c.active, c.date_last_alarm FROM etuser.alarm_car c
  WHERE c.id_alarm = alarm_getcars.id_alarm ORDER BY c.id $$;
-- A car put under the alarm: no alarm yet since it is watched
CREATE OR REPLACE FUNCTION etuser.alarm_savecar(id_alarm int, id_car int, date_history timestamp, active int)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.alarm_car (id_alarm, id_car, date_history, active, date_last_alarm)
  VALUES (id_alarm, id_car, date_history, active, date_history) $$;
CREATE OR REPLACE FUNCTION etuser.alarm_updatecar(id int, date_history timestamp, active int, date_last_alarm timestamp)
RETURNS void LANGUAGE sql AS $$
  UPDATE etuser.alarm_car c SET date_history = alarm_updatecar.date_history, active = alarm_updatecar.active,
    date_last_alarm = alarm_updatecar.date_last_alarm WHERE c.id = alarm_updatecar.id $$;

-- The signals: a unit's input (etuser.car_io of car -1) by its id_signal gives cid_signal; no text number is held for
-- it (id_msg_signal -1). Speed and sudden fuel loss (ids 10330, 40580) are named by their id and keep param_1.
CREATE OR REPLACE FUNCTION etuser.alarm_getsignals(id_alarm int)
RETURNS TABLE (id int, id_signal int, relation etuser.tinyint, value float8, param_1 text, id_msg_signal int, cid_signal text)
LANGUAGE sql STABLE AS $$
  SELECT s.id, s.id_signal, s.relation, s.value, s.param_1, -1, coalesce(i.cid, '') FROM etuser.alarm_signal s
  LEFT JOIN etuser.car_io i ON i.id_car = -1 AND i.id_signal = s.id_signal
  WHERE s.id_alarm = alarm_getsignals.id_alarm ORDER BY s.id $$;
CREATE OR REPLACE FUNCTION etuser.alarm_savesignal(id_alarm int, id_signal int, relation int, value float8, param_1 text)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.alarm_signal (id_alarm, id_signal, relation, value, param_1)
  VALUES (id_alarm, id_signal, relation, value, param_1) $$;
