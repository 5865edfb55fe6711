<html><body><h1>Privacy Policy</h1><p>Placeholder page served by the stub web server.</p></body></html>
