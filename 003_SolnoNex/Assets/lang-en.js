var LANG = {
  scan: 'Search', stopScan: 'Stop', noise: 'White noise', volume: 'Volume', time: 'Minutes', cycle: 'Cycle',
  sensor: 'Cry sensor', niania: 'Baby monitor', alarm: 'Alarm', vibration: 'Vibration', melody: 'Melody',
  testAlarm: 'Test', sensitivity: 'Sensitivity', sensitivityNiania: 'Monitor sensitivity', pair: 'Pair',
  pairClosed: 'Done', control: 'Control', switchView: 'Devices', camera: 'Photo', reset: 'Reset',
  connected: 'Connected', notConnected: 'Not connected', battery: 'Battery', noiseOn: 'Noise on', noiseOff: 'Noise off',
  pairMode: 'pairing'
};
