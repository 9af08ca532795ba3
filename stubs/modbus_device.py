"""Stand-in for the Modbus device: Debian's pymodbus serves coils, discrete inputs, holding and
input registers from address 0 on 127.0.0.1.

usage: /usr/bin/python3 stubs/modbus_device.py PORT [rtu]
With "rtu" it speaks RTU frames over TCP, otherwise Modbus TCP. Discrete inputs and input
registers hold known values: input i is on when i is odd, input register i holds i + 1.
"""
import sys

from pymodbus.datastore import ModbusSequentialDataBlock, ModbusServerContext, ModbusSlaveContext
from pymodbus.server import StartTcpServer
from pymodbus.transaction import ModbusRtuFramer, ModbusSocketFramer

SIZE = 200

store = ModbusSlaveContext(
    co=ModbusSequentialDataBlock(0, [0] * SIZE),
    di=ModbusSequentialDataBlock(0, [i % 2 for i in range(SIZE)]),
    hr=ModbusSequentialDataBlock(0, [0] * SIZE),
    ir=ModbusSequentialDataBlock(0, [i + 1 for i in range(SIZE)]),
    zero_mode=True)
framer = ModbusRtuFramer if sys.argv[2:] == ["rtu"] else ModbusSocketFramer
StartTcpServer(context=ModbusServerContext(slaves=store, single=True),
               address=("127.0.0.1", int(sys.argv[1])), framer=framer)
