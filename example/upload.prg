; A program of the example's controller, in the format the download job writes.
PROGRAM PickAndPlace
MOVE Home 700 0 900 180 0 0
# SetSignal gripClosed = 0
MOVE Pick 800 200 600 180 0 90
# WaitSignal start 1
# SetSignal gripClosed = 1
MOVE Place 800 -200 600 180 0 -90
# SetSignal gripClosed = 0
END PickAndPlace
PROGRAM GoHome
# Comment back home
MOVE Home2 700 0 900 180 0 0
END GoHome
