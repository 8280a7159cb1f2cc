; A small program of the example's controller: OPERATION, MOVE name x y z rx ry rz (mm, degrees), OLP commands.
OPERATION PickAndPlace
MOVE Home 700 0 900 180 0 0
# SetSignal gripClosed 0
MOVE Pick 800 200 600 180 0 90
# WaitSignal start 1
# SetSignal gripClosed 1
MOVE Place 800 -200 600 180 0 -90
# SetSignal gripClosed 0
OPERATION GoHome
MOVE Home2 700 0 900 180 0 0
