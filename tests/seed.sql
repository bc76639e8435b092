-- The few rows the tests read, loaded after db/okmall.sql on an emptied database.
INSERT INTO okmall_wechat_app (id, app_id, is_delete, addtime) VALUES
    (1, 'wx-test-app', 0, 0), (2, 'wx-second-app', 0, 0);
INSERT INTO okmall_store (id, name, wechat_app_id, is_offline) VALUES
    (1, 'OK Mall', 1, 1), (2, 'Second Mall', 2, 0);
INSERT INTO okmall_store_banner (id, store_id, title, pic_url, page_url, sort) VALUES
    (1, 1, 'Spring sale', '/pic/b1.png', '/pages/sale', 1),
    (2, 1, 'New goods', '/pic/b2.png', '/pages/new', 2),
    (3, 2, 'Other store', '/pic/b3.png', '/pages/x', 1);
INSERT INTO okmall_cat (id, store_id, parent_id, name, sort, is_delete, is_show) VALUES
    (1, 1, 0, 'Fruit', 2, 0, 1), (2, 1, 0, 'Toys', 1, 0, 1), (3, 1, 1, 'Apples', 0, 0, 1),
    (4, 1, 0, 'Hidden', 0, 0, 0), (5, 1, 0, 'Deleted', 0, 1, 1), (6, 2, 0, 'Spare', 1, 0, 1);
INSERT INTO okmall_postage_rules (id, ex_type, first_weight, add_weight, first_volume, add_volume,
    first_price, add_price, add_num) VALUES
    (1, 0, 0, 0, 0, 0, 10, 0, 0), (2, 1, 1, 2, 0, 0, 5, 3, 0),
    (3, 2, 0, 0, 0, 0, 4, 1, 2), (4, 3, 0, 0, 1, 0.5, 6, 2, 0);
INSERT INTO okmall_goods (id, store_id, cat_id, name, price, attr, hot_cakes, freight, weight, volume) VALUES
    (1, 1, 1, 'Apple box', 10, '[{"name":"Small","price":9.5,"amount":20},{"name":"Large","price":12,"amount":5}]', 1, 1, 0, 0),
    (2, 1, 1, 'Melon', 20, '[]', 0, 2, 5, 0),
    (3, 1, 1, 'Plum', 3, '[]', 1, 3, 0, 0),
    (4, 1, 2, 'Kite', 8, '[]', 0, 4, 0, 2),
    (5, 2, 6, 'Other', 1, '[]', 1, 1, 0, 0),
    (6, 1, 2, 'Feather', 2, '[]', 0, 2, 0.5, 0);
INSERT INTO okmall_goods_pic (id, goods_id, pic_url) VALUES (1, 1, '/pic/g1a.png'), (2, 1, '/pic/g1b.png');
INSERT INTO okmall_goods_comment (id, goods_id, user_id, score, content) VALUES
    (1, 1, 1, 5, 'Fresh'), (2, 1, 2, 4, 'Good');
INSERT INTO okmall_navi (id, store_id, name, pic_name) VALUES
    (1, 1, 'Home', 'home.png'), (2, 1, 'Cart', 'cart.png'), (3, 2, 'Shop', 'shop.png');
INSERT INTO okmall_coupon (id, store_id, name, sub_price, min_price, is_delete) VALUES
    (1, 1, 'Five off', 5, 50, 0), (2, 1, 'Ten off', 10, 100, 0), (3, 1, 'Gone', 1, 0, 1);
INSERT INTO okmall_user (id, store_id, access_token, nickname, avatar_url, level) VALUES
    (1, 1, 'token-alice', 'Alice', '/pic/alice.png', 3), (2, 1, 'token-bob', 'Bob', '/pic/bob.png', 1);
INSERT INTO okmall_user_auth_login (store_id, user_id, token, addtime) VALUES
    (1, 1, 'token-alice', NOW()), (1, 2, 'token-bob', NOW());
INSERT INTO okmall_user_coupon (user_id, coupon_id, status) VALUES (1, 1, 0), (1, 2, 0), (1, 2, 1);
INSERT INTO okmall_address (id, user_id, name, mobile, province, city, district, detail, is_default, is_delete) VALUES
    (1, 1, 'Alice', '13800000001', 'Guangdong', 'Shenzhen', 'Nanshan', 'Road 1', 1, 0),
    (2, 1, 'Alice', '13800000001', 'Guangdong', 'Shenzhen', 'Futian', 'Road 2', 0, 0),
    (3, 1, 'Alice', '13800000001', 'Guangdong', 'Shenzhen', 'Luohu', 'Road 3', 0, 1),
    (4, 2, 'Bob', '13800000002', 'Hubei', 'Wuhan', 'Hongshan', 'Road 4', 1, 0),
    (5, 2, 'Bob', '13800000002', 'Hubei', 'Wuhan', 'Wuchang', 'Road 5', 0, 0);
