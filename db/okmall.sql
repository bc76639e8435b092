-- Schema of the store back end. MariaDB stands in for SQL Server, which can't be had here; the
-- server reads string literals as SQL Server does (NO_BACKSLASH_ESCAPES in its sql_mode).
-- Loaded again on every start: tables are made only when missing, procedures are replaced.

CREATE TABLE IF NOT EXISTS okmall_wechat_app (
    id INT AUTO_INCREMENT PRIMARY KEY,
    app_id VARCHAR(64) NOT NULL,
    is_delete INT NOT NULL DEFAULT 0,
    addtime INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_store (
    id INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(100) NOT NULL,
    wechat_app_id INT NOT NULL,
    is_offline INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_store_banner (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    title VARCHAR(100) NOT NULL DEFAULT '',
    pic_url VARCHAR(255) NOT NULL DEFAULT '',
    page_url VARCHAR(255) NOT NULL DEFAULT '',
    sort INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_cat (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    parent_id INT NOT NULL DEFAULT 0,
    name VARCHAR(100) NOT NULL,
    sort INT NOT NULL DEFAULT 0,
    is_delete INT NOT NULL DEFAULT 0,
    is_show INT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS okmall_postage_rules (
    id INT AUTO_INCREMENT PRIMARY KEY,
    ex_type INT NOT NULL DEFAULT 0,
    first_weight DECIMAL(10,2) NOT NULL DEFAULT 0,
    add_weight DECIMAL(10,2) NOT NULL DEFAULT 0,
    first_volume DECIMAL(10,2) NOT NULL DEFAULT 0,
    add_volume DECIMAL(10,2) NOT NULL DEFAULT 0,
    first_price DECIMAL(10,2) NOT NULL DEFAULT 0,
    add_price DECIMAL(10,2) NOT NULL DEFAULT 0,
    add_num INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_goods (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    cat_id INT NOT NULL,
    name VARCHAR(200) NOT NULL,
    price DECIMAL(10,2) NOT NULL,
    cover_pic VARCHAR(255) NOT NULL DEFAULT '',
    attr TEXT NOT NULL,
    hot_cakes INT NOT NULL DEFAULT 0,
    freight INT NOT NULL DEFAULT 0,
    weight DECIMAL(10,2) NOT NULL DEFAULT 0,
    volume DECIMAL(10,2) NOT NULL DEFAULT 0,
    is_delete INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_goods_pic (
    id INT AUTO_INCREMENT PRIMARY KEY,
    goods_id INT NOT NULL,
    pic_url VARCHAR(255) NOT NULL
);

CREATE TABLE IF NOT EXISTS okmall_goods_comment (
    id INT AUTO_INCREMENT PRIMARY KEY,
    goods_id INT NOT NULL,
    user_id INT NOT NULL,
    score INT NOT NULL DEFAULT 5,
    content VARCHAR(1000) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS okmall_navi (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    name VARCHAR(100) NOT NULL,
    pic_name VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS okmall_coupon (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    name VARCHAR(100) NOT NULL,
    sub_price DECIMAL(10,2) NOT NULL,
    min_price DECIMAL(10,2) NOT NULL DEFAULT 0,
    is_delete INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_user_coupon (
    id INT AUTO_INCREMENT PRIMARY KEY,
    user_id INT NOT NULL,
    coupon_id INT NOT NULL,
    status INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_user (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    type INT NOT NULL DEFAULT 1,
    username VARCHAR(100) DEFAULT '',
    password VARCHAR(255) DEFAULT '',
    gender INT NOT NULL DEFAULT 0,
    auth_key VARCHAR(255) DEFAULT '',
    access_token VARCHAR(255) DEFAULT '',
    wechat_open_id VARCHAR(100) DEFAULT '',
    wechat_union_id VARCHAR(100) DEFAULT '',
    nickname VARCHAR(100) DEFAULT '',
    avatar_url VARCHAR(255) DEFAULT '',
    bangding VARCHAR(50) DEFAULT '',
    level INT NOT NULL DEFAULT 0,
    is_delete INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_user_auth_login (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    user_id INT NOT NULL,
    token VARCHAR(255) NOT NULL,
    addtime DATETIME NOT NULL,
    UNIQUE KEY store_user (store_id, user_id)
);

CREATE TABLE IF NOT EXISTS okmall_address (
    id INT AUTO_INCREMENT PRIMARY KEY,
    user_id INT NOT NULL,
    name VARCHAR(100) NOT NULL,
    mobile VARCHAR(50) NOT NULL,
    province VARCHAR(50) NOT NULL DEFAULT '',
    city VARCHAR(50) NOT NULL DEFAULT '',
    district VARCHAR(50) NOT NULL DEFAULT '',
    detail VARCHAR(255) NOT NULL DEFAULT '',
    is_default INT NOT NULL DEFAULT 0,
    is_delete INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS okmall_order (
    id INT AUTO_INCREMENT PRIMARY KEY,
    store_id INT NOT NULL,
    user_id INT NOT NULL,
    order_no VARCHAR(64) NOT NULL,
    total_price DECIMAL(10,2) NOT NULL,
    pay_price DECIMAL(10,2) NOT NULL,
    express_price DECIMAL(10,2) NOT NULL,
    name VARCHAR(100),
    mobile VARCHAR(50),
    address VARCHAR(255),
    remark VARCHAR(500),
    is_pay INT NOT NULL,
    pay_type INT NOT NULL,
    addtime DATETIME NOT NULL,
    coupon_sub_price DECIMAL(10,2) NOT NULL,
    is_offline INT NOT NULL,
    discount DECIMAL(10,2) NOT NULL,
    user_coupon_id INT NOT NULL,
    integral INT NOT NULL,
    give_integral INT NOT NULL,
    version INT NOT NULL,
    is_recycle INT NOT NULL,
    rebate INT NOT NULL,
    is_transfer INT NOT NULL
);

CREATE TABLE IF NOT EXISTS okmall_form_id (
    id INT AUTO_INCREMENT PRIMARY KEY,
    user_id INT NOT NULL,
    form_id VARCHAR(255) NOT NULL,
    order_no VARCHAR(64),
    type VARCHAR(50),
    send_count INT NOT NULL DEFAULT 0,
    addtime BIGINT NOT NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE GetStoreInfo(IN WechatAppId VARCHAR(64))
BEGIN
    SELECT s.* FROM okmall_store s JOIN okmall_wechat_app a ON a.id = s.wechat_app_id
    WHERE a.app_id = WechatAppId AND a.is_delete = 0;
END //

-- One result set: row 0 the store, row 1 its wechat app.
CREATE OR REPLACE PROCEDURE GetStoreandAppInfo(IN WechatAppId VARCHAR(64))
BEGIN
    SELECT s.id, s.name, s.is_offline, NULL AS app_id, 0 AS seq
    FROM okmall_store s JOIN okmall_wechat_app a ON a.id = s.wechat_app_id
    WHERE a.app_id = WechatAppId AND a.is_delete = 0
    UNION ALL
    SELECT a.id, NULL, NULL, a.app_id, 1
    FROM okmall_store s JOIN okmall_wechat_app a ON a.id = s.wechat_app_id
    WHERE a.app_id = WechatAppId AND a.is_delete = 0
    ORDER BY seq;
END //

CREATE OR REPLACE PROCEDURE UserAuthLoginUpdate(IN StoreID INT, IN UserID INT, IN Token VARCHAR(255))
BEGIN
    INSERT INTO okmall_user_auth_login (store_id, user_id, token, addtime)
    VALUES (StoreID, UserID, Token, NOW())
    ON DUPLICATE KEY UPDATE token = VALUES(token), addtime = VALUES(addtime);
END //

CREATE OR REPLACE PROCEDURE GetTokenExpriseSeconds(IN StoreID INT, IN UserID INT)
BEGIN
    SELECT TIMESTAMPDIFF(SECOND, l.addtime, NOW()) AS UseSecond
    FROM okmall_user_auth_login l WHERE l.store_id = StoreID AND l.user_id = UserID;
END //

CREATE OR REPLACE PROCEDURE UserInsert(IN type INT, IN username VARCHAR(100), IN password VARCHAR(255),
    IN Gender INT, IN auth_key VARCHAR(255), IN Token VARCHAR(255), IN wxOpenId VARCHAR(100),
    IN wxUnionId VARCHAR(100), IN NickName VARCHAR(100), IN AvatarUrl VARCHAR(255), IN StoreId INT)
BEGIN
    INSERT INTO okmall_user (store_id, type, username, password, gender, auth_key, access_token,
        wechat_open_id, wechat_union_id, nickname, avatar_url)
    VALUES (StoreId, type, username, password, Gender, auth_key, Token,
        wxOpenId, wxUnionId, NickName, AvatarUrl);
    SELECT u.* FROM okmall_user u WHERE u.id = LAST_INSERT_ID();
END //

CREATE OR REPLACE PROCEDURE GoodsInfoGet(IN GoodsID INT)
BEGIN
    SELECT g.* FROM okmall_goods g WHERE g.id = GoodsID AND g.is_delete = 0;
    SELECT c.* FROM okmall_goods_comment c WHERE c.goods_id = GoodsID ORDER BY c.id;
    SELECT p.* FROM okmall_goods_pic p WHERE p.goods_id = GoodsID ORDER BY p.id;
END //

CREATE OR REPLACE PROCEDURE GoodsListPageGet(IN StoreID INT, IN CatID INT, IN Page INT, IN PageSize INT)
BEGIN
    DECLARE skipped INT DEFAULT (Page - 1) * PageSize;
    SELECT g.* FROM okmall_goods g
    WHERE g.store_id = StoreID AND g.cat_id = CatID AND g.is_delete = 0
    ORDER BY g.id LIMIT skipped, PageSize;
END //

CREATE OR REPLACE PROCEDURE GoodsListHotGet(IN StoreID INT, IN Type INT)
BEGIN
    SELECT g.* FROM okmall_goods g
    WHERE g.store_id = StoreID AND g.hot_cakes = Type AND g.is_delete = 0 ORDER BY g.id;
END //

-- "The user" of a token is the one whose login row holds it, as OkDBHandle.GetUserInfoByToken joins it.
CREATE OR REPLACE PROCEDURE UserCouponInsertByToken(IN ID INT, IN Token VARCHAR(255))
BEGIN
    INSERT INTO okmall_user_coupon (user_id, coupon_id, status)
    SELECT u.id, c.id, 0
    FROM okmall_user u JOIN okmall_user_auth_login l ON u.id = l.user_id AND u.store_id = l.store_id
    JOIN okmall_coupon c ON c.id = ID AND c.is_delete = 0
    WHERE l.token = Token;
END //

CREATE OR REPLACE PROCEDURE UserCouponGetByToken(IN Token VARCHAR(255), IN Status INT)
BEGIN
    SELECT c.* FROM okmall_user_coupon uc JOIN okmall_coupon c ON c.id = uc.coupon_id
    JOIN okmall_user u ON u.id = uc.user_id
    JOIN okmall_user_auth_login l ON u.id = l.user_id AND u.store_id = l.store_id
    WHERE l.token = Token AND uc.status = Status ORDER BY uc.id;
END //

-- Type 1: the default address only; Type 2: all the user's live addresses.
CREATE OR REPLACE PROCEDURE GetUserAddress(IN Token VARCHAR(255), IN Type INT)
BEGIN
    SELECT a.* FROM okmall_address a JOIN okmall_user u ON u.id = a.user_id
    JOIN okmall_user_auth_login l ON u.id = l.user_id AND u.store_id = l.store_id
    WHERE l.token = Token AND a.is_delete = 0 AND (Type = 2 OR a.is_default = 1) ORDER BY a.id;
END //

CREATE OR REPLACE PROCEDURE DeleteUserAddress(IN ID INT, IN Token VARCHAR(255))
BEGIN
    UPDATE okmall_address a JOIN okmall_user u ON u.id = a.user_id
    JOIN okmall_user_auth_login l ON u.id = l.user_id AND u.store_id = l.store_id
    SET a.is_delete = 1
    WHERE a.id = ID AND a.is_delete = 0 AND l.token = Token;
END //

CREATE OR REPLACE PROCEDURE OrderInsert(IN store_id INT, IN user_id INT, IN order_no VARCHAR(64),
    IN total_price DECIMAL(10,2), IN pay_price DECIMAL(10,2), IN express_price DECIMAL(10,2),
    IN name VARCHAR(100), IN mobile VARCHAR(50), IN address VARCHAR(255), IN remark VARCHAR(500),
    IN is_pay INT, IN pay_type INT, IN addtime DATETIME, IN coupon_sub_price DECIMAL(10,2),
    IN is_offline INT, IN discount DECIMAL(10,2), IN user_coupon_id INT, IN integral INT,
    IN give_integral INT, IN version INT, IN is_recycle INT, IN rebate INT, IN is_transfer INT)
BEGIN
    INSERT INTO okmall_order (store_id, user_id, order_no, total_price, pay_price, express_price,
        name, mobile, address, remark, is_pay, pay_type, addtime, coupon_sub_price, is_offline,
        discount, user_coupon_id, integral, give_integral, version, is_recycle, rebate, is_transfer)
    VALUES (store_id, user_id, order_no, total_price, pay_price, express_price,
        name, mobile, address, remark, is_pay, pay_type, addtime, coupon_sub_price, is_offline,
        discount, user_coupon_id, integral, give_integral, version, is_recycle, rebate, is_transfer);
END //

CREATE OR REPLACE PROCEDURE TempleMsgInsert(IN Token VARCHAR(255), IN FormID VARCHAR(255),
    IN OrderNo VARCHAR(64), IN SendCount BIGINT, IN Type VARCHAR(50), IN AddTime BIGINT)
BEGIN
    INSERT INTO okmall_form_id (user_id, form_id, order_no, type, send_count, addtime)
    SELECT u.id, FormID, OrderNo, Type, IFNULL(SendCount, 0), AddTime
    FROM okmall_user u JOIN okmall_user_auth_login l ON u.id = l.user_id AND u.store_id = l.store_id
    WHERE l.token = Token;
END //

DELIMITER ;
