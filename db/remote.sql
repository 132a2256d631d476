-- Remote tachograph download: the command TachoReading queues (etuser.comm_commands, db/protocols.sql) as the
-- gateway takes it, the service's own queue of one-off downloads (Scheduler), its state, and the e-mails it queues.
-- Bodies refer to db/tachograph.sql, which loads after this file.
SET check_function_bodies = off;

-- 0 while the command waits; the gateway line that took it once one has
CREATE OR REPLACE FUNCTION etuser.commcommands_islocked(id_cmd int) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT coalesce((SELECT c.lock_line FROM etuser.comm_commands c WHERE c.id = id_cmd), 0) $$;
-- info: the gateway's "host|port"
CREATE OR REPLACE FUNCTION etuser.commcommands_getinfo(id_log int)
RETURNS TABLE (id_log int, id_car int, spz text, nazev text, sk_nazev text, command_label text, phone_number text,
  cid text, command_text text, command_data bytea, attempts etuser.tinyint, id_user int, id_msg int, id_event int,
  id_udalost int, id_protocol int, info text, lock_line int) LANGUAGE sql STABLE AS $$
  SELECT c.id, c.id_car, coalesce(v.spz, ''), coalesce(v.nazev, ''), coalesce(g.name, ''), c.command_label, c.phone_number,
    c.command_type, c.command_text, c.command_data, 0::etuser.tinyint, c.id_user, c.id_msg, 0, 0, 0, c.info, c.lock_line
  FROM etuser.comm_commands c LEFT JOIN etuser.car v ON v.id = c.id_car LEFT JOIN LATERAL etuser.car_group(c.id_car) g ON true
  WHERE c.id = commcommands_getinfo.id_log $$;
CREATE OR REPLACE FUNCTION etuser.commcommands_delete(id int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.comm_commands c WHERE c.id = commcommands_delete.id $$;

-- The gateway (stubs/Gateway): takes the oldest waiting, unexpired command of the type for its line and tells where
-- it listens; then stores the downloaded files (type 6 with the card's driver).
CREATE OR REPLACE FUNCTION etuser.commcommands_lock(command_type text, lock_line int, info text)
RETURNS TABLE (id int, id_car int, spz text, command_data bytea) LANGUAGE sql AS $$
  UPDATE etuser.comm_commands c SET lock_line = commcommands_lock.lock_line, info = commcommands_lock.info
  FROM (SELECT x.id FROM etuser.comm_commands x WHERE x.command_type = commcommands_lock.command_type
        AND x.lock_line = 0 AND x.created + x.expiration * interval '1 second' > now()
        ORDER BY x.id LIMIT 1 FOR UPDATE SKIP LOCKED) w
  WHERE c.id = w.id
  RETURNING c.id, c.id_car, coalesce((SELECT v.spz FROM etuser.car v WHERE v.id = c.id_car), ''), c.command_data $$;
CREATE OR REPLACE FUNCTION etuser.cardataddd_add(id_car int, id_comm_commands int, type int, subtype int, day timestamp,
  card text, data bytea) RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.car_data_ddd (id_car, id_comm_commands, type, subtype, day, id_driver, card_info, data)
  SELECT cardataddd_add.id_car, cardataddd_add.id_comm_commands, cardataddd_add.type, cardataddd_add.subtype,
    cardataddd_add.day, coalesce(d.id, 0), CASE WHEN cardataddd_add.card = '' THEN ''
      ELSE concat_ws('|', 'v1', cardataddd_add.card, coalesce(d.surname, ''), coalesce(d.firstname, '')) END,
    cardataddd_add.data
  FROM (SELECT 1) one LEFT JOIN etuser.driver d ON d.card = cardataddd_add.card AND d.card <> '' LIMIT 1 $$;

-- The service's queue of one-off downloads, per user. command: see Scheduler (e.g. "1" "2yyyyMMddyyyyMMdd" "3" "61");
-- date_to: the car's last data day (NULL without data).
CREATE TABLE IF NOT EXISTS etuser.comm_commands_ddd (id serial PRIMARY KEY, id_user int NOT NULL, id_car int NOT NULL,
  command text NOT NULL, created timestamp NOT NULL DEFAULT now());
CREATE OR REPLACE FUNCTION etuser.commcommandsddd_get(id_user int)
RETURNS TABLE (id int, id_car int, command text, spz text, date_to timestamp) LANGUAGE sql STABLE AS $$
  SELECT q.id, q.id_car, q.command, c.spz, a.date_to FROM etuser.comm_commands_ddd q
  JOIN etuser.car c ON c.id = q.id_car
  LEFT JOIN LATERAL etuser.cardataddd_getactual(q.id_user, q.id_car) a ON true
  WHERE q.id_user = commcommandsddd_get.id_user ORDER BY q.id $$;
-- flag: why it leaves the queue (2: the service ran it)
CREATE OR REPLACE FUNCTION etuser.commcommandsddd_delete(id int, flag int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM etuser.comm_commands_ddd q WHERE q.id = commcommandsddd_delete.id $$;

-- The service's last state per user and computer (ATRCommon.SERVICE_STATUS; id_car: the car it is busy with)
CREATE TABLE IF NOT EXISTS etuser.service_ddd (id_user int NOT NULL, device text NOT NULL, id_car int NOT NULL,
  info text NOT NULL, error text NOT NULL, status int NOT NULL, stamp timestamp NOT NULL DEFAULT now(),
  PRIMARY KEY (id_user, device));
CREATE OR REPLACE FUNCTION etuser.serviceddd_save(id_user int, id_car int, device text, info text, error text, status int)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.service_ddd (id_user, device, id_car, info, error, status)
  VALUES (serviceddd_save.id_user, serviceddd_save.device, serviceddd_save.id_car, serviceddd_save.info,
    coalesce(serviceddd_save.error, ''), serviceddd_save.status)
  ON CONFLICT (id_user, device) DO UPDATE SET id_car = excluded.id_car, info = excluded.info, error = excluded.error,
    status = excluded.status, stamp = excluded.stamp $$;

-- E-mails waiting for the mail server (EMail.AddMail)
CREATE TABLE IF NOT EXISTS etuser.email (id serial PRIMARY KEY, mail_from text NOT NULL, mail_to text NOT NULL,
  subject text NOT NULL, body text NOT NULL, attachment text, created timestamp NOT NULL DEFAULT now());
CREATE OR REPLACE FUNCTION etuser.email_add("from" text, "to" text, subject text, body text, attachment text)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO etuser.email (mail_from, mail_to, subject, body, attachment)
  VALUES (email_add."from", email_add."to", email_add.subject, email_add.body, email_add.attachment) $$;

RESET check_function_bodies;
