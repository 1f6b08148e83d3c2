-- The database of MENU and TIME on PostgreSQL: the logins, schemas and system tables the code's SQL
-- names, and the metadata views it reads. Run as a superuser in the system's database i_<sys>:
--   createdb i_demo
--   psql -d i_demo -v realpw=<REAL password> -v testpw=<TEST password> -f sql/i6.sql
-- and for each permission (the first 4 letters of a job code, e.g. ABCD) an application uses:
--   psql -d i_demo -c "SELECT i6_permission('ABCD','<REAL password>','<TEST password>')"
-- The passwords are the ones the option file holds (encoded) for REAL and TEST.

-- i6_permission: for REAL and TEST, the logins I_<SYS>_<RT>_<DBO|INP|OUT|LNK>_<PERM>, the schemas
-- I_<SYS>_<RT>_<MAST|WORK>_<PERM>, and the views ZZZZ_SYS_<MAST|WORK>_<PERM>_<COLUMN|INDEX|OBJECT>_VIEW
-- in I_<SYS>_<RT>_MAST_ZZZZ that describe the tables of those schemas.
CREATE OR REPLACE FUNCTION i6_permission(i_perm text, i_realpw text, i_testpw text) RETURNS void AS $$
DECLARE
  sys text := substr(current_database(), 3);
  rt text; pw text; mw text; s text; v text; r text;
BEGIN
  i_perm := lower(i_perm);
  FOREACH rt IN ARRAY ARRAY['real','test'] LOOP
    pw := CASE rt WHEN 'real' THEN i_realpw ELSE i_testpw END;
    FOREACH r IN ARRAY ARRAY['dbo','inp','out','lnk'] LOOP
      s := format('i_%s_%s_%s_%s', sys, rt, r, i_perm);
      IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = s) THEN
        EXECUTE format('CREATE ROLE %I LOGIN', s);
      END IF;
      EXECUTE format('ALTER ROLE %I PASSWORD %L', s, pw);
    END LOOP;
    EXECUTE format('CREATE SCHEMA IF NOT EXISTS %I AUTHORIZATION %I', format('i_%s_%s_mast_zzzz', sys, rt), format('i_%s_%s_dbo_zzzz', sys, rt));
    FOREACH mw IN ARRAY ARRAY['mast','work'] LOOP
      s := format('i_%s_%s_%s_%s', sys, rt, mw, i_perm);
      EXECUTE format('CREATE SCHEMA IF NOT EXISTS %I AUTHORIZATION %I', s, format('i_%s_%s_dbo_%s', sys, rt, i_perm));
      EXECUTE format('GRANT USAGE ON SCHEMA %I TO %I, %I', s, format('i_%s_%s_inp_%s', sys, rt, i_perm), format('i_%s_%s_out_%s', sys, rt, i_perm));
      IF 'work' = mw THEN
        EXECUTE format('GRANT CREATE ON SCHEMA %I TO %I, %I', s, format('i_%s_%s_inp_%s', sys, rt, i_perm), format('i_%s_%s_out_%s', sys, rt, i_perm));
      END IF;
      EXECUTE format('ALTER DEFAULT PRIVILEGES FOR ROLE %I IN SCHEMA %I GRANT SELECT, INSERT, UPDATE, DELETE ON TABLES TO %I',
        format('i_%s_%s_dbo_%s', sys, rt, i_perm), s, format('i_%s_%s_inp_%s', sys, rt, i_perm));
      EXECUTE format('ALTER DEFAULT PRIVILEGES FOR ROLE %I IN SCHEMA %I GRANT SELECT ON TABLES TO %I',
        format('i_%s_%s_dbo_%s', sys, rt, i_perm), s, format('i_%s_%s_out_%s', sys, rt, i_perm));
      v := format('%I.%I', format('i_%s_%s_mast_zzzz', sys, rt), format('zzzz_sys_%s_%s_', mw, i_perm));
      EXECUTE format($v$CREATE OR REPLACE VIEW %scolumn_view AS
        SELECT upper(c.relname)::varchar AS zzzz_name, ' '::varchar AS zzzz_user, upper(a.attname)::varchar AS zzzz_data_name,
          (CASE t.typname WHEN 'bpchar' THEN 'CHAR' WHEN 'varchar' THEN 'VARCHAR' WHEN 'numeric' THEN 'DECIMAL'
            WHEN 'int4' THEN 'INT' WHEN 'float8' THEN 'FLOAT' ELSE upper(t.typname) END)::varchar AS zzzz_default_type,
          CASE WHEN t.typname IN ('bpchar','varchar') THEN a.atttypmod-4
            WHEN t.typname='numeric' AND a.atttypmod>0 THEN (a.atttypmod-4)>>16 ELSE 0 END AS zzzz_default_length1,
          CASE WHEN t.typname='numeric' AND a.atttypmod>0 THEN (a.atttypmod-4)&65535 ELSE 0 END AS zzzz_default_length2,
          COALESCE(pg_get_expr(d.adbin, d.adrelid), '')::varchar AS zzzz_default,
          (CASE WHEN a.attnotnull THEN '0' ELSE '1' END)::varchar AS zzzz_null, a.attnum AS zzzz_seq
        FROM pg_attribute a JOIN pg_class c ON c.oid=a.attrelid JOIN pg_namespace n ON n.oid=c.relnamespace
          JOIN pg_type t ON t.oid=a.atttypid LEFT JOIN pg_attrdef d ON d.adrelid=a.attrelid AND d.adnum=a.attnum
        WHERE n.nspname=%L AND c.relkind='r' AND a.attnum>0 AND NOT a.attisdropped$v$, v, s);
      EXECUTE format($v$CREATE OR REPLACE VIEW %sindex_view AS
        SELECT upper(t.relname)::varchar AS zzzz_name, ' '::varchar AS zzzz_user,
          substr(ic.relname, length(t.relname)+1)::varchar AS zzzz_ix,
          (CASE WHEN i.indisunique THEN '0' ELSE '1' END)::varchar AS zzzz_no, upper(a.attname)::varchar AS zzzz_data_name
        FROM pg_index i JOIN pg_class t ON t.oid=i.indrelid JOIN pg_class ic ON ic.oid=i.indexrelid
          JOIN pg_namespace n ON n.oid=t.relnamespace JOIN pg_attribute a ON a.attrelid=t.oid AND a.attnum=ANY(i.indkey)
        WHERE n.nspname=%L$v$, v, s);
      EXECUTE format($v$CREATE OR REPLACE VIEW %sobject_view AS
        SELECT upper(c.relname)::varchar AS zzzz_name, (CASE c.relkind WHEN 'v' THEN 'VIEW' ELSE 'TABLE' END)::varchar AS zzzz_kind
        FROM pg_class c JOIN pg_namespace n ON n.oid=c.relnamespace WHERE n.nspname=%L AND c.relkind IN ('r','v')$v$, v, s);
      FOREACH r IN ARRAY ARRAY['dbo','inp','out'] LOOP
        EXECUTE format('GRANT USAGE ON SCHEMA %I TO %I', format('i_%s_%s_mast_zzzz', sys, rt), format('i_%s_%s_%s_%s', sys, rt, r, i_perm));
        EXECUTE format('GRANT SELECT ON %scolumn_view, %sindex_view, %sobject_view TO %I, %I', v, v, v,
          format('i_%s_%s_%s_%s', sys, rt, r, i_perm), format('i_%s_%s_dbo_zzzz', sys, rt));
      END LOOP;
    END LOOP;
  END LOOP;
END $$ LANGUAGE plpgsql;

SELECT i6_permission('ZZZZ', :'realpw', :'testpw');
SELECT set_config('search_path', 'i_' || substr(current_database(), 3) || '_real_mast_zzzz', false);
SET ROLE NONE;
DO $$BEGIN EXECUTE format('SET ROLE %I', 'i_' || substr(current_database(), 3) || '_real_dbo_zzzz'); END$$;

-- The system tables, I_<SYS>_REAL_MAST_ZZZZ.ZZZZ_...; Z_ columns as ic_z.z_create() makes them.
CREATE TABLE IF NOT EXISTS zzzz_etc_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_key1 char(30) not null, zzzz_key2 char(60) not null, zzzz_etc varchar(2000) default ' ' not null,
 constraint zzzz_etc_table0 primary key(zzzz_key1, zzzz_key2));
CREATE TABLE IF NOT EXISTS zzzz_i_menu_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_lang char(2) not null, zzzz_menu0 char(4) not null, zzzz_menu1 char(2) not null, zzzz_menu2 char(2) not null, zzzz_menu3 char(2) not null,
 zzzz_test char(4) default ' ' not null,
 zzzz_copy1 char(10) default ' ' not null, zzzz_copy2 char(10) default ' ' not null, zzzz_copy3 char(10) default ' ' not null,
 zzzz_copy4 char(10) default ' ' not null, zzzz_copy5 char(10) default ' ' not null,
 zzzz_permission char(4) default 'ZZZZ' not null, zzzz_security char(1) default ' ' not null,
 zzzz_program_kind char(6) default 'INPUT' not null, zzzz_menu varchar(60) default ' ' not null,
 constraint zzzz_i_menu_table0 primary key(zzzz_lang, zzzz_menu0, zzzz_menu1, zzzz_menu2, zzzz_menu3, zzzz_test));
CREATE TABLE IF NOT EXISTS zzzz_i_program_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_job char(10) not null, zzzz_seq int not null, zzzz_program varchar(4000) default ' ' not null,
 constraint zzzz_i_program_table0 primary key(zzzz_job, zzzz_seq));
CREATE TABLE IF NOT EXISTS zzzz_i_security_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_person char(8) not null, zzzz_password char(16) not null, zzzz_security_mark char(5) default ' ' not null,
 zzzz_person_name varchar(40) default ' ' not null, zzzz_permission char(4) default 'ZZZZ' not null,
 zzzz_begin_date char(8) default ' ' not null, zzzz_end_date char(8) default ' ' not null, zzzz_password_limit_date char(8) default ' ' not null,
 zzzz_error_count int default 0 not null, zzzz_use_date timestamp, zzzz_use_computer char(15) default ' ' not null,
 constraint zzzz_i_security_table0 primary key(zzzz_person));
CREATE TABLE IF NOT EXISTS zzzz_i_security_job_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_person char(8) not null, zzzz_job char(10) not null, zzzz_begin_date char(8) default ' ' not null, zzzz_end_date char(8) default ' ' not null,
 zzzz_use_date timestamp, zzzz_use_computer char(15) default ' ' not null,
 constraint zzzz_i_security_job_table0 primary key(zzzz_person, zzzz_job));
CREATE TABLE IF NOT EXISTS zzzz_i_security_g_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_person char(8) not null, zzzz_group char(10) not null, zzzz_begin_date char(8) default ' ' not null, zzzz_end_date char(8) default ' ' not null,
 zzzz_use_date timestamp, zzzz_use_computer char(15) default ' ' not null,
 constraint zzzz_i_security_g_table0 primary key(zzzz_person, zzzz_group));
CREATE TABLE IF NOT EXISTS zzzz_i_security_g_job_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_group char(10) not null, zzzz_job char(10) not null,
 constraint zzzz_i_security_g_job_table0 primary key(zzzz_group, zzzz_job));
CREATE TABLE IF NOT EXISTS zzzz_i_use_table(
 z_cancel timestamp, z_add timestamp default now() not null,
 zzzz_year_month char(6) not null, zzzz_job char(10) not null, zzzz_computer char(15) not null, zzzz_person char(8) not null,
 zzzz_use int default 0 not null);
CREATE TABLE IF NOT EXISTS zzzz_i_error_table(
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_job char(10) default ' ' not null, zzzz_computer char(15) default ' ' not null, zzzz_error text default ' ' not null);
CREATE TABLE IF NOT EXISTS zzzz_keep_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_computer char(15) not null, zzzz_name char(30) not null, zzzz_keep varchar(2000) default ' ' not null,
 constraint zzzz_keep_table0 primary key(zzzz_computer, zzzz_name));
CREATE TABLE IF NOT EXISTS zzzz_i_dictionary_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_lang char(2) not null, zzzz_data_name char(30) not null,
 zzzz_default_type varchar(10) default 'CHAR' not null, zzzz_default_length1 int default 0 not null, zzzz_default_length2 int default 0 not null,
 zzzz_type1 char(2) default ' ' not null, zzzz_type2 char(1) default ' ' not null, zzzz_length1 int default 0 not null, zzzz_length2 int default 0 not null,
 zzzz_title varchar(40) default ' ' not null, zzzz_message varchar(80) default ' ' not null, zzzz_check varchar(10) default ' ' not null,
 zzzz_check61 varchar(200) default ' ' not null, zzzz_check62 varchar(200) default ' ' not null, zzzz_check63 varchar(200) default ' ' not null,
 zzzz_check64 varchar(200) default ' ' not null, zzzz_check65 varchar(200) default ' ' not null, zzzz_check66 varchar(200) default ' ' not null,
 constraint zzzz_i_dictionary_table0 primary key(zzzz_lang, zzzz_data_name));
CREATE TABLE IF NOT EXISTS zzzz_i_permission_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_name char(30) not null, zzzz_permission char(4) not null, zzzz_user char(30) default ' ' not null,
 constraint zzzz_i_permission_table0 primary key(zzzz_name, zzzz_permission, zzzz_user));
INSERT INTO zzzz_etc_table(zzzz_key1, zzzz_key2, zzzz_etc) VALUES
 ('ZZZZ_@', 'ZZZZ_VERSION1', '6'), ('ZZZZ_@', 'ZZZZ_VERSION2', '6'), ('ZZZZ_@', 'ZZZZ_DATE_EN', 'Y-') ON CONFLICT DO NOTHING;

-- TIME's status of a job group, one row a start slot (job, hh, mm as the scheduler gives them):
-- ZZZZ_STATUS RUN while a step runs (ZZZZ_RUN_JOB), blank at the end, ERROR with ZZZZ_ERROR;
-- times as the program writes them (yyyyMMddHHmmssfff).
CREATE TABLE IF NOT EXISTS zzzz_i_time_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_job char(10) not null, zzzz_hh char(2) not null, zzzz_mm char(2) not null,
 zzzz_status char(5) default ' ' not null, zzzz_begin_time char(17) default ' ' not null, zzzz_end_time char(17) default ' ' not null,
 zzzz_begin_job char(10) default ' ' not null, zzzz_begin_menu varchar(60) default ' ' not null, zzzz_run_job char(10) default ' ' not null,
 zzzz_error varchar(200) default ' ' not null,
 constraint zzzz_i_time_table0 primary key(zzzz_job, zzzz_hh, zzzz_mm));
-- TIME's log: a group's BEGIN/END/ERROR notices, each step's START and STOP (ZZZZ_BEGIN_TIME: the
-- step's start) and its MESSAGE lines (ZZZZ_KIND blank); Z_ADD is when.
CREATE TABLE IF NOT EXISTS zzzz_i_time_log_table(
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_job char(10) default ' ' not null, zzzz_kind char(5) default ' ' not null, zzzz_begin_time char(17) default ' ' not null,
 zzzz_log varchar(200) default ' ' not null);

-- TEST runs read their settings from I_<SYS>_TEST_MAST_ZZZZ.ZZZZ_ETC_TABLE.
SET ROLE NONE;
DO $$BEGIN EXECUTE format('SET ROLE %I', 'i_' || substr(current_database(), 3) || '_test_dbo_zzzz'); END$$;
SELECT set_config('search_path', 'i_' || substr(current_database(), 3) || '_test_mast_zzzz', false);
CREATE TABLE IF NOT EXISTS zzzz_etc_table(
 z_cancel timestamp, z_cancel_person char(8) default ' ' not null, z_change timestamp, z_change_person char(8) default ' ' not null,
 z_add timestamp default now() not null, z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,
 zzzz_key1 char(30) not null, zzzz_key2 char(60) not null, zzzz_etc varchar(2000) default ' ' not null,
 constraint zzzz_etc_table0 primary key(zzzz_key1, zzzz_key2));
INSERT INTO zzzz_etc_table(zzzz_key1, zzzz_key2, zzzz_etc) VALUES
 ('ZZZZ_@', 'ZZZZ_VERSION1', '6'), ('ZZZZ_@', 'ZZZZ_VERSION2', '6'), ('ZZZZ_@', 'ZZZZ_DATE_EN', 'Y-') ON CONFLICT DO NOTHING;
RESET ROLE;
