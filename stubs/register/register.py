#!/usr/bin/env python3
"""Stand-in for the fiscal cash register that IntegrationCore talks to; it is not the device.

A small TCP server on 127.0.0.1 that reads the TLV requests of FCRRequest (their layout is written
in IntegrationCore/src/InternalTagNames.cs) and answers in the layout that FCRResponse reads.
It is reached through the GMP3_DLL stand-in, or directly by DllOperations.SendRecvSim when the file
extdev_srv.cr names it. It keeps its state in memory: fiscal ID, Z number, receipt number, sale
reference number, the settings it was sent, the receipts, the figures of the open and closed days.

    python3 register.py PORT
"""
import argparse
import datetime
import socketserver
import sys
from decimal import Decimal, ROUND_HALF_UP

ENCODING = "cp1254"

# Message tags
FCR_GET, SALE, SALE_RESULT, XZ_REPORT, SETTINGS, CASHIER_OPS, SLIP, REMOVE_SETTINGS, BITMAP, \
    TRAN_FILE, BANK_OPS, DISPLAY, LOCK_KEYBOARD, BULK, PAIR = range(0xDF01, 0xDF10)

# Field tags
SEQUENCE, DATE, TIME, HEAD, MERCHANT, TERMINAL, CASHIER_CODE, PRODUCT_VERSION, SECTION_VERSION, \
    VAT_VERSION, RESPONSE, FISCAL_ID, Z_NO, DOC_NO, SALE_REF, BANK_INFO, BANK_NAME, ACQUIRER = range(0x01, 0x13)
CASH, CARD_TOTAL, FOOD_CHECK, WALLET, DISCOUNT, SURCHARGE, ITEM, PLU, SECTION_NO, PRICE, QUANTITY, NAME, \
    BANK_PAYMENT, AMOUNT, INSTALLMENT, BATCH, STAN, PROVISION, CARD_NO, EXCHANGE_PAYMENT, CURRENCY, \
    EXCHANGE_PAY_OLD, OTHER_PAYMENT, PAYMENT_ID, CUSTOM_MESSAGE, LINE_NO, TEXT, INVOICE, SSN, \
    INVOICE_SERIAL, INVOICE_NR, SERVICE, SERIAL, FIRM = range(0x13, 0x35)
SALE_AMOUNT, VAT_AMOUNT, ERU_NO, REPORT_TYPE, Z_BLOCK, BLOCK_NUMBER, BLOCK_COUNT, PRODUCT, SUB_CATEGORY, \
    STOCK, BARCODE, SECTION, VAT_GROUP_NO, LIMIT, VAT_GROUP, VAT_RATE, RECEIPT_HEADER, CASHIER, CASHIER_ID, \
    PASSWORD, EXCHANGE, EXCHANGE_RATE, OTHER_PAY_TYPE, OTHER_SETTINGS, RECEIPT_LIMIT, PRINTER_QUALITY, \
    DEFAULT_DISCOUNT, DEFAULT_SURCHARGE, STOCK_CONTROL, PLU_NAME_CONSTANT, SECTION_NAME_11, SLIP_LINE, \
    LINE_STYLE, SETTING_TYPE, BITMAP_DATA, OPERATION_TYPE, REFERENCE_NR, TERMINAL_SERIAL = range(0x38, 0x5E)
Z_CASHIER_TOTAL, Z_EXCHANGE, Z_EXCHANGE_IN_CASH, Z_SECTION, Z_SECTION_TOTAL, Z_VAT, Z_VAT_AMOUNT, \
    Z_VAT_TOTAL = range(0xDF3A, 0xDF42)
# Scalar figures of a day: tag, key, amount (True) or count (False)
Z_FIGURES = [(0xDF20, "all_sale", True), (0xDF21, "cash", True), (0xDF22, "credit", True),
             (0xDF23, "total", True), (0xDF24, "vat", True), (0xDF25, "gross_total", True),
             (0xDF26, "gross_vat", True), (0xDF27, "correct_entry", False), (0xDF28, "correct_total", True),
             (0xDF29, "discount_entry", False), (0xDF2A, "discount_total", True),
             (0xDF2B, "surcharge_entry", False), (0xDF2C, "surcharge_total", True),
             (0xDF2D, "drawer_open", False), (0xDF2E, "receipts", False), (0xDF2F, "slips", False),
             (0xDF30, "receipts", False), (0xDF31, "invoice_entry", False), (0xDF32, "invoice_total", True),
             (0xDF33, "service_count", False), (0xDF34, "void_all_entry", False),
             (0xDF35, "void_item_entry", False), (0xDF36, "void_item_total", True),
             (0xDF37, "void_report_entry", False), (0xDF38, "void_sale_entry", False),
             (0xDF39, "void_sale_total", True)]

OK, INVALID_MESSAGE, OUT_OF_ORDER, NOT_FOUND, WRONG_PASSWORD, ITEM_NOT_FOUND, PAYMENT_NOT_ENOUGH, \
    REFERENCE_USED, INVALID_ACQUIRER, INVALID_BLOCK, RECEIPT_LIMIT_EXCEEDED = range(11)

CENT = Decimal("0.01")


class RegisterError(Exception):
    def __init__(self, code):
        super().__init__(code)
        self.code = code


# ---- TLV ----------------------------------------------------------------------------------------

def encode_tag(tag):
    return tag.to_bytes((tag.bit_length() + 7) // 8, "big")


def encode_length(length):
    if length > 255:
        return bytes([0x82]) + length.to_bytes(2, "big")
    if length > 127:
        return bytes([0x81, length])
    return bytes([length])


def tlv(tag, value):
    return encode_tag(tag) + encode_length(len(value)) + value


def number(tag, size, value):
    return tlv(tag, bytes.fromhex(str(int(value)).zfill(2 * size)[-2 * size:]))


def amount(tag, value, decimals=2):
    return number(tag, 6, (Decimal(value) * 10 ** decimals).to_integral_value(ROUND_HALF_UP))


def text(tag, value):
    return tlv(tag, value.encode(ENCODING, "replace"))


def date_time(moment):
    return tlv(DATE, bytes.fromhex(moment.strftime("%y%m%d"))) + tlv(TIME, bytes.fromhex(moment.strftime("%H%M%S")))


def read_header(data, index):
    """Returns (tag, length, value index) of the TLV at index, as UtilGMP.GetTag and GetLength read it."""
    tag = 0
    for _ in range(3):
        byte = data[index]
        index += 1
        tag = tag * 256 + byte
        if byte < 0x7F:
            break
    first = data[index]
    if first == 0x81:
        return tag, data[index + 1], index + 2
    if first == 0x82:
        return tag, data[index + 1] * 256 + data[index + 2], index + 3
    return tag, first, index + 1


def fields(data):
    """The TLVs of a constructed value as a list of (tag, value)."""
    result, index = [], 0
    while index < len(data):
        tag, length, index = read_header(data, index)
        if index + length > len(data):
            raise RegisterError(INVALID_MESSAGE)
        result.append((tag, data[index:index + length]))
        index += length
    return result


def to_number(value):
    return int(value.hex()) if value else 0


def to_amount(value, decimals=2):
    return Decimal(to_number(value)) / (10 ** decimals)


def to_text(value):
    return value.decode(ENCODING).rstrip("\0")


def first(parts, tag, convert, default=None):
    for part_tag, value in parts:
        if part_tag == tag:
            return convert(value)
    return default


def every(parts, tag):
    return [fields(value) for part_tag, value in parts if part_tag == tag]


# ---- the register -------------------------------------------------------------------------------

def new_day():
    day = {key: Decimal(0) if is_amount else 0 for _, key, is_amount in Z_FIGURES}
    day.update(doc_no=0, card=Decimal(0), cashiers={}, sections={}, vats={}, exchanges={})
    return day


def new_settings():
    return {"products": {}, "sections": {}, "vat_groups": {}, "headers": {}, "cashiers": {}, "exchanges": {},
            "other_pay_types": {}, "other": None, "plu_name_constant": 0, "section_name_11": 0}


class Register:
    def __init__(self):
        self.fiscal_id = "FI00000001"
        self.banks = {1: "TEST BANKASI"}
        self.eru_no = 1
        self.z_no = 0
        self.sale_ref = 0
        self.stan = 0
        self.versions = {PRODUCT_VERSION: 0, SECTION_VERSION: 0, VAT_VERSION: 0}
        self.settings = new_settings()
        self.pending = None
        self.receipts = {}
        self.day = new_day()
        self.gross_total = Decimal(0)
        self.gross_vat = Decimal(0)
        self.closed_days = {}
        self.bitmap_open = False

    def handle(self, request):
        tag, length, index = read_header(request, 0)
        if tag == BULK:
            return tlv(BULK, number(RESPONSE, 2, self.guarded(self.bulk, request[2:])))
        body = request[index:index + length]
        if len(body) < length:
            raise RegisterError(INVALID_MESSAGE)
        handlers = {FCR_GET: self.fiscal_reference, SALE: self.sale, SALE_RESULT: self.sale_result,
                    XZ_REPORT: self.report, SETTINGS: self.settings_download, CASHIER_OPS: self.cashier_ops,
                    SLIP: self.slip, REMOVE_SETTINGS: self.remove_settings, BITMAP: self.send_bitmap,
                    TRAN_FILE: self.tran_file, BANK_OPS: self.bank_operation, DISPLAY: self.display,
                    PAIR: self.pair}
        if tag not in handlers:
            return tlv(tag, number(RESPONSE, 2, INVALID_MESSAGE))
        reply = b""
        try:
            reply = handlers[tag](fields(body))
            code = OK
        except RegisterError as error:
            code = error.code
        except (IndexError, ValueError):
            code = INVALID_MESSAGE
        if tag == TRAN_FILE and code == OK:
            return reply
        return tlv(tag, number(RESPONSE, 2, code) + (reply if code == OK else b""))

    @staticmethod
    def guarded(action, argument):
        try:
            action(argument)
            return OK
        except RegisterError as error:
            return error.code
        except (IndexError, ValueError):
            return INVALID_MESSAGE

    def check_day_closed(self):
        if self.day["receipts"] > 0:
            raise RegisterError(OUT_OF_ORDER)

    # -- identity -------------------------------------------------------------------------------
    def pair(self, parts):
        return text(FISCAL_ID, self.fiscal_id)

    def fiscal_reference(self, parts):
        reply = text(FISCAL_ID, self.fiscal_id) + number(Z_NO, 2, self.z_no) + number(DOC_NO, 2, self.day["doc_no"])
        reply += number(SALE_REF, 4, self.sale_ref)
        reply += b"".join(number(tag, 2, version) for tag, version in self.versions.items())
        for acquirer, name in sorted(self.banks.items()):
            reply += tlv(BANK_INFO, text(BANK_NAME, name) + number(ACQUIRER, 2, acquirer))
        return reply

    def display(self, parts):
        return b""

    # -- sales ----------------------------------------------------------------------------------
    def sale(self, parts):
        head = fields(first(parts, HEAD, bytes, b""))
        reference = first(parts, SALE_REF, to_number, 0)
        if reference in self.receipts:
            raise RegisterError(REFERENCE_USED)
        settings = self.settings
        lines = []
        for item in every(parts, ITEM):
            plu, section_no = first(item, PLU, to_number, 0), first(item, SECTION_NO, to_number, 0)
            price, name = first(item, PRICE, to_amount, Decimal(0)), first(item, NAME, to_text, "")
            if plu:
                product = settings["products"].get(plu)
                if product is None:
                    raise RegisterError(ITEM_NOT_FOUND)
                section_no = section_no or product["section"]
                price = price or product["price"]
                name = name or product["name"]
            section = settings["sections"].get(section_no)
            if section is None:
                raise RegisterError(ITEM_NOT_FOUND)
            rate = settings["vat_groups"].get(section["vat_group"], 0)
            quantity = first(item, QUANTITY, lambda v: to_amount(v, 3), Decimal(0))
            gross = (price * quantity).quantize(CENT, ROUND_HALF_UP)
            vat = (gross * rate / (100 + rate)).quantize(CENT, ROUND_HALF_UP)
            lines.append({"section": section_no, "name": name, "quantity": quantity, "gross": gross,
                          "vat": vat, "vat_group": section["vat_group"]})

        payments = {tag: first(parts, tag, to_amount, Decimal(0))
                    for tag in (CASH, CARD_TOTAL, FOOD_CHECK, WALLET, DISCOUNT, SURCHARGE)}
        items_total = sum((line["gross"] for line in lines), Decimal(0))
        total = items_total - payments[DISCOUNT] + payments[SURCHARGE]
        exchanges = [(first(p, CURRENCY, to_number, 0), first(p, AMOUNT, to_amount, Decimal(0)))
                     for p in every(parts, EXCHANGE_PAYMENT)]
        others = [(first(p, PAYMENT_ID, to_number, 0), first(p, AMOUNT, to_amount, Decimal(0)))
                  for p in every(parts, OTHER_PAYMENT)]
        paid = payments[CASH] + payments[CARD_TOTAL] + payments[FOOD_CHECK] + payments[WALLET]
        paid += sum((a for _, a in exchanges + others), Decimal(0))
        if not lines or paid < total:
            raise RegisterError(PAYMENT_NOT_ENOUGH)
        limit = first(settings["other"] or [], RECEIPT_LIMIT, to_amount, 0)
        if limit and total > limit:
            raise RegisterError(RECEIPT_LIMIT_EXCEEDED)

        cards = []
        for payment in every(parts, BANK_PAYMENT):
            card_amount = first(payment, AMOUNT, to_amount, Decimal(0))
            if card_amount == 0:
                continue
            acquirer = first(payment, ACQUIRER, to_number, 0) or min(self.banks, default=0)
            if acquirer not in self.banks:
                raise RegisterError(INVALID_ACQUIRER)
            self.stan += 1
            cards.append({"acquirer": acquirer, "amount": card_amount, "stan": self.stan,
                          "installment": first(payment, INSTALLMENT, to_number, 0),
                          "card_no": "**** **** **** %04d" % (self.stan % 10000)})

        day = self.day
        day["doc_no"] += 1
        vat_total = sum((line["vat"] for line in lines), Decimal(0))
        cashier = to_number(first(head, CASHIER_CODE, bytes, b""))
        old_payment = first(parts, EXCHANGE_PAY_OLD, fields)
        receipt = {"reference": reference, "doc_no": day["doc_no"], "z_no": self.z_no + 1,
                   "date": datetime.datetime.now().replace(microsecond=0), "total": total, "vat": vat_total,
                   "payments": payments, "cards": cards, "exchanges": exchanges, "others": others,
                   "old_payment": old_payment, "lines": lines}
        self.receipts[reference] = receipt
        self.sale_ref = reference

        day["receipts"] += 1
        day["all_sale"] += items_total
        day["total"] += total
        day["vat"] += vat_total
        day["cash"] += max(payments[CASH] - (paid - total), Decimal(0))
        day["card"] += payments[CARD_TOTAL]
        day["discount_entry"] += 1 if payments[DISCOUNT] else 0
        day["discount_total"] += payments[DISCOUNT]
        day["surcharge_entry"] += 1 if payments[SURCHARGE] else 0
        day["surcharge_total"] += payments[SURCHARGE]
        if first(parts, INVOICE, bytes) is not None:
            day["invoice_entry"] += 1
            day["invoice_total"] += total
        if first(parts, SERVICE, bytes) is not None:
            day["service_count"] += 1
        day["cashiers"][cashier] = day["cashiers"].get(cashier, Decimal(0)) + total
        for line in lines:
            quantity, section_total = day["sections"].get(line["section"], (Decimal(0), Decimal(0)))
            day["sections"][line["section"]] = (quantity + line["quantity"], section_total + line["gross"])
            vat, vat_gross = day["vats"].get(line["vat_group"], (Decimal(0), Decimal(0)))
            day["vats"][line["vat_group"]] = (vat + line["vat"], vat_gross + line["gross"])
        for currency, exchange_amount in exchanges:
            in_cash, paid_total = day["exchanges"].get(currency, (Decimal(0), Decimal(0)))
            rate = self.settings["exchanges"].get(currency, {}).get("rate") or Decimal(1)
            day["exchanges"][currency] = (in_cash + exchange_amount / rate, paid_total + exchange_amount)
        self.gross_total += total
        self.gross_vat += vat_total
        print("FIS %04d REF %d TOPLAM %s KDV %s" % (receipt["doc_no"], reference, total, vat_total), flush=True)
        return number(SALE_REF, 4, reference) + number(DOC_NO, 2, receipt["doc_no"]) + number(Z_NO, 2, receipt["z_no"])

    def sale_result(self, parts):
        receipt = self.receipts.get(first(parts, SALE_REF, to_number, 0))
        if receipt is None:
            raise RegisterError(NOT_FOUND)
        payments = receipt["payments"]
        reply = text(FISCAL_ID, self.fiscal_id) + number(Z_NO, 2, receipt["z_no"])
        reply += number(DOC_NO, 2, receipt["doc_no"]) + number(ERU_NO, 2, self.eru_no) + date_time(receipt["date"])
        reply += amount(SALE_AMOUNT, receipt["total"]) + amount(VAT_AMOUNT, receipt["vat"])
        reply += b"".join(amount(tag, value) for tag, value in payments.items())
        if receipt["old_payment"] is not None:
            reply += tlv(EXCHANGE_PAY_OLD, b"".join(tlv(tag, value) for tag, value in receipt["old_payment"]))
        for card in receipt["cards"]:
            reply += tlv(BANK_PAYMENT, number(ACQUIRER, 2, card["acquirer"]) + amount(AMOUNT, card["amount"])
                         + number(INSTALLMENT, 1, card["installment"]) + number(BATCH, 3, receipt["z_no"])
                         + number(STAN, 3, card["stan"]) + number(PROVISION, 3, card["stan"])
                         + text(CARD_NO, card["card_no"]))
        for currency, value in receipt["exchanges"]:
            reply += tlv(EXCHANGE_PAYMENT, number(CURRENCY, 1, currency) + amount(AMOUNT, value))
        for payment_id, value in receipt["others"]:
            reply += tlv(OTHER_PAYMENT, number(PAYMENT_ID, 1, payment_id) + amount(AMOUNT, value))
        return reply

    # -- reports --------------------------------------------------------------------------------
    def z_block(self, z_no, moment):
        day, settings = self.day, self.settings
        day["gross_total"], day["gross_vat"] = self.gross_total, self.gross_vat
        block = number(Z_NO, 2, z_no) + number(DOC_NO, 2, day["doc_no"]) + number(ERU_NO, 2, self.eru_no)
        block += date_time(moment) + amount(CASH, day["cash"]) + amount(CARD_TOTAL, day["card"])
        block += b"".join(amount(tag, day[key]) if is_amount else number(tag, 3, day[key])
                          for tag, key, is_amount in Z_FIGURES)
        for cashier_id in sorted(settings["cashiers"]):
            block += amount(Z_CASHIER_TOTAL, day["cashiers"].get(cashier_id, 0))
        for currency, exchange in sorted(settings["exchanges"].items()):
            in_cash, paid = day["exchanges"].get(currency, (0, 0))
            block += tlv(Z_EXCHANGE, text(NAME, exchange["name"]) + amount(Z_EXCHANGE_IN_CASH, in_cash)
                         + amount(AMOUNT, paid))
        for section_no, section in sorted(settings["sections"].items()):
            quantity, total = day["sections"].get(section_no, (0, 0))
            block += tlv(Z_SECTION, text(NAME, section["name"]) + amount(QUANTITY, quantity, 3)
                         + amount(Z_SECTION_TOTAL, total))
        for group, rate in sorted(settings["vat_groups"].items()):
            vat, total = day["vats"].get(group, (0, 0))
            block += tlv(Z_VAT, number(VAT_GROUP_NO, 1, group) + number(VAT_RATE, 1, rate)
                         + amount(Z_VAT_AMOUNT, vat) + amount(Z_VAT_TOTAL, total))
        return tlv(Z_BLOCK, block)

    def report(self, parts):
        report_type = first(parts, REPORT_TYPE, to_number, 0)
        now = datetime.datetime.now().replace(microsecond=0)
        if report_type == 1:
            return self.z_block(self.z_no + 1, now)
        if report_type == 2:
            self.z_no += 1
            self.closed_days[self.z_no] = self.z_block(self.z_no, now)
            self.day = new_day()
            print("Z RAPORU %04d" % self.z_no, flush=True)
            return self.closed_days[self.z_no]
        block = self.closed_days.get(first(parts, Z_NO, to_number, 0))
        if block is None:
            raise RegisterError(NOT_FOUND)
        return block

    def tran_file(self, parts):
        z_no = first(parts, Z_NO, to_number, 0)
        receipts = [r for r in self.receipts.values() if r["z_no"] == z_no]
        lines = ["Z NO %04d FIS SAYISI %d" % (z_no, len(receipts))]
        for receipt in sorted(receipts, key=lambda r: r["doc_no"]):
            lines.append("FIS %04d REF %d %s TOPLAM %s KDV %s" % (receipt["doc_no"], receipt["reference"],
                         receipt["date"].strftime("%d.%m.%Y %H:%M"), receipt["total"], receipt["vat"]))
            lines += ["  %s %s x %s" % (line["name"], line["quantity"], line["gross"]) for line in receipt["lines"]]
        return ("\n".join(lines) + "\n").encode(ENCODING, "replace")

    # -- settings -------------------------------------------------------------------------------
    def read_products(self, parts, into):
        for product in every(parts, PRODUCT):
            into[first(product, PLU, to_number, 0)] = {
                "section": first(product, SECTION_NO, to_number, 0), "price": first(product, PRICE, to_amount, 0),
                "name": first(product, NAME, to_text, ""), "barcode": first(product, BARCODE, to_text, "")}

    def settings_download(self, parts):
        self.check_day_closed()
        block, count = first(parts, BLOCK_NUMBER, to_number, 0), first(parts, BLOCK_COUNT, to_number, 0)
        if block == 1:
            self.pending = new_settings()
            self.pending["next"] = 1
        if self.pending is None or block != self.pending["next"]:
            raise RegisterError(INVALID_BLOCK)
        pending = self.pending
        pending["next"] += 1
        self.read_products(parts, pending["products"])
        pending["sections"] = {first(s, SECTION_NO, to_number, 0): {
            "vat_group": first(s, VAT_GROUP_NO, to_number, 0), "name": first(s, NAME, to_text, "")} for s in every(parts, SECTION)}
        pending["vat_groups"] = {first(v, VAT_GROUP_NO, to_number, 0): first(v, VAT_RATE, to_number, 0)
                                 for v in every(parts, VAT_GROUP)}
        pending["headers"] = {first(h, LINE_NO, to_number, 0): first(h, TEXT, to_text, "")
                              for h in every(parts, RECEIPT_HEADER)}
        pending["cashiers"] = {first(c, CASHIER_ID, to_number, 0): {
            "name": first(c, NAME, to_text, ""), "password": first(c, PASSWORD, to_text, "")}
            for c in every(parts, CASHIER)}
        pending["exchanges"] = {first(e, CURRENCY, to_number, 0): {
            "name": first(e, NAME, to_text, ""), "rate": first(e, EXCHANGE_RATE, lambda v: to_amount(v, 4), 0)}
            for e in every(parts, EXCHANGE)}
        pending["other_pay_types"] = {first(o, PAYMENT_ID, to_number, 0): first(o, NAME, to_text, "")
                                      for o in every(parts, OTHER_PAY_TYPE)}
        pending["other"] = first(parts, OTHER_SETTINGS, fields)
        pending["plu_name_constant"] = first(parts, PLU_NAME_CONSTANT, to_number, 0)
        pending["section_name_11"] = first(parts, SECTION_NAME_11, to_number, 0)
        if block >= count:
            del pending["next"]
            self.settings, self.pending = pending, None
            for tag in self.versions:
                self.versions[tag] += 1
        return b""

    def bulk(self, data):
        self.check_day_closed()
        version = to_number(data[:3])
        products = {}
        self.read_products(fields(data[3:]), products)
        self.settings["products"] = products
        self.versions[PRODUCT_VERSION] = version

    def remove_settings(self, parts):
        self.check_day_closed()
        setting_type = first(parts, SETTING_TYPE, to_number, 0)
        keys = [(1, "products", PRODUCT_VERSION), (2, "sections", SECTION_VERSION), (4, "vat_groups", VAT_VERSION),
                (8, "headers", None), (16, "cashiers", None), (32, "exchanges", None), (64, "other_pay_types", None)]
        for bit, key, version in keys:
            if setting_type & bit:
                self.settings[key] = {}
                if version:
                    self.versions[version] += 1
        return b""

    def cashier_ops(self, parts):
        cashier_id, password = first(parts, CASHIER_ID, to_number, 0), first(parts, PASSWORD, to_text, "")
        if cashier_id == 0 and password == "":
            return b""
        cashier = self.settings["cashiers"].get(cashier_id)
        if cashier is None or cashier["password"] != password:
            raise RegisterError(WRONG_PASSWORD)
        return b""

    # -- other requests -------------------------------------------------------------------------
    def slip(self, parts):
        for line in every(parts, SLIP_LINE):
            print("SLIP | " + first(line, TEXT, to_text, ""), flush=True)
        self.day["slips"] += 1
        return b""

    def send_bitmap(self, parts):
        block, count = first(parts, BLOCK_NUMBER, to_number, 0), first(parts, BLOCK_COUNT, to_number, 0)
        if block == 1:
            self.bitmap_open = True
        if not self.bitmap_open:
            raise RegisterError(INVALID_BLOCK)
        if block >= count:
            self.bitmap_open = False
        return b""

    def bank_operation(self, parts):
        acquirer = first(parts, ACQUIRER, to_number, 0)
        if acquirer not in self.banks:
            raise RegisterError(INVALID_ACQUIRER)
        return b""


class Handler(socketserver.BaseRequestHandler):
    def handle(self):
        data = b""
        self.request.settimeout(30)
        while True:
            chunk = self.request.recv(65536)
            data += chunk
            if not chunk or complete(data):
                break
        if not data:
            return
        try:
            reply = self.server.register.handle(data)
        except (IndexError, RegisterError):
            return
        self.request.sendall(reply)


def complete(data):
    """A request is whole once its outer TLV is; bulk data has no length and ends with the connection."""
    try:
        tag, length, index = read_header(data, 0)
    except IndexError:
        return False
    return tag != BULK and len(data) >= index + length


def main():
    parser = argparse.ArgumentParser(description="Stand-in fiscal register")
    parser.add_argument("port", type=int)
    args = parser.parse_args()
    socketserver.TCPServer.allow_reuse_address = True
    with socketserver.TCPServer(("127.0.0.1", args.port), Handler) as server:
        server.register = Register()
        print("register listening on 127.0.0.1:%d" % args.port, flush=True)
        server.serve_forever()


if __name__ == "__main__":
    sys.exit(main())
