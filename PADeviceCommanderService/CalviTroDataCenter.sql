-- The table that the service writes each received record into (General.CGlobal).
CREATE TABLE IF NOT EXISTS received_data (
    id serial PRIMARY KEY,
    device_name text NOT NULL,
    card_number bigint NOT NULL,
    record_time timestamp NOT NULL,
    in_out_code smallint NOT NULL,
    flag smallint NOT NULL
);
