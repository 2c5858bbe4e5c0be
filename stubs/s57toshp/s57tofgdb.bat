@echo off
rem Stand-in for the S-57 chart converter (S-57 cells to shapefiles, a file geodatabase and an
rem ArcGIS map package), which needs ArcGIS and is not rebuilt. With the tools that come with
rem Windows it packs the given cells into the map package IENC_nonrel_ref_mpk.mpk (the local
rem map service stand-in only needs the file) and leaves that in s57toshp\MapPackage.zip, which
rem the plug-in unpacks into its data folder. The output folder gets nothing else here.
rem Usage: s57tofgdb.bat <cells> <output folder>
setlocal
set "cells=%~1"
set "work=%TEMP%\s57tofgdb"
set "package=%~dp0..\MapPackage.zip"
if exist "%work%" rmdir /s /q "%work%"
mkdir "%work%"
powershell -NoProfile -ExecutionPolicy Bypass -Command "Compress-Archive -Path '%cells%' -DestinationPath '%work%\IENC_nonrel_ref_mpk.zip'; Rename-Item '%work%\IENC_nonrel_ref_mpk.zip' IENC_nonrel_ref_mpk.mpk; Compress-Archive -Path '%work%\IENC_nonrel_ref_mpk.mpk' -DestinationPath '%package%' -Force"
set "result=%errorlevel%"
rmdir /s /q "%work%"
exit /b %result%
